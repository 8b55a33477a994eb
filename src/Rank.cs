/*
 * Drives one leaderboard or gift-request row. The manager fills its labels, picture and ids, and
 * the row's gift handlers use the stored ids to send or open a Facebook app request.
 */
using UnityEngine;

public class Rank : MonoBehaviour
{
	public UILabel m_rank;
	public UILabel m_userName;
	public UILabel m_score;
	public UITexture m_userPic;
	
	public int m_type;
	public GameObject m_sendGiftButton;
	public GameObject m_recvGiftButton;
	public UITiledSprite m_frame;

	/// <summary>
	/// Set only together with the name label in SetIdUserName, so the shown name and the id used
	/// for gifts and picture lookup stay paired.
	/// </summary>
	private string m_id;
	private string m_msgId;


	void Start()
	{
	}

	public void SetSendGift(bool b)
	{
		NGUITools.SetActive(m_sendGiftButton, b);
	}

	public void SetRecvGift(bool b)
	{
		NGUITools.SetActive(m_recvGiftButton, b);
	}

	public void SetRank(string rank)
	{
		m_rank.text = rank;
	}
	
	// user name
	public void SetIdUserName(string id, string name)
	{
		m_userName.text = name;
		m_id = id;
	}
	
	// score
	public void SetUserScore(string score)
	{
		m_score.text = score;
	}
	
	// picture
	public void SetPicture(Texture2D tex)
	{
		m_userPic.mainTexture = tex;
	}
	
	public void SetMsgId(string id)
	{
		m_msgId = id;
	}
	
	public string GetId()
	{
		return m_id;
	}
	
	public void SetMyFrame(bool b)
	{
		// A blue frame marks the player's own row, and other rows get green.
		if (b) {
			m_frame.color = new Color32(71, 126, 208, 255);		
		}
		else {
			m_frame.color = new Color32(89, 165, 109, 255);		
		}
	}
	
	// send gift
	void GiftSend()
	{
		// The send is recorded in storage and the button hidden, and it stays hidden until the
		// manager shows it again.
		GlobalData.m_player.m_uiManager.FacebookAppRequest(m_id);
		GlobalStorage.SetAppRequestData(m_id);
		SetSendGift(false);
	}

	// recv gift
	void GiftReceive()
	{
		if (gameObject.active) {
			GlobalData.m_player.m_uiManager.FacebookAppRequestOpen(m_msgId);
		}
	}
}
