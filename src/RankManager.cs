/*
 * Fills the leaderboard and incoming gift-request rows from GlobalSNS data and keeps each row's
 * send button in step with storage. UpdateUserRank rebuilds the ranking, then calls
 * UpdateUserRankGiftSend. Both update methods index ten slots directly, so each array needs at
 * least ten rows.
 */
using UnityEngine;
using System.Collections;

public class RankManager : MonoBehaviour
{
	public Rank[] m_rank;
	public Rank[] m_appRequests;


	void Start()
	{
	}

	public void SetRankPicture(string id, Texture2D tex) 
	{
		for (int i=0; i<m_rank.Length; i++) {
			if (m_rank[i].GetId() == id) {
				m_rank[i].SetPicture(tex);
				// Only the first row with this id gets the picture.
				break;
			}
		}
	}
	
	public void SetRequestPicture(string id, Texture2D tex) 
	{
		for (int i=0; i<m_appRequests.Length; i++) {
			if (m_appRequests[i].GetId() == id) {
				// There is no break here, so every request row from the same id gets the picture.
				m_appRequests[i].SetPicture(tex);
			}
		}
	}
	
	public void UpdateUserRank()
	{
		Debug.Log("UpdateUserRank() ");
		
		if (GlobalSNS.m_isFBLoggedIn) {
			bool isMyRank = false;
			
			// hide rank button
			for (int i=0; i<10; i++) {
				// UpdateUserRankGiftSend skips rows whose id is empty, so clearing the id here
				// keeps unfilled slots out of it.
				NGUITools.SetActive(m_rank[i].gameObject, false);				
				m_rank[i].SetRank(string.Empty);
				m_rank[i].SetIdUserName(string.Empty, string.Empty);
			}
			
			for (int i=0; i<GlobalSNS.GetUserCount(); i++) {
				Hashtable rank_data = GlobalSNS.GetUser(i);
				if (rank_data == null) continue;
				
				if (i < 10) {
					// rank button
					m_rank[i].SetRank(rank_data["rank"].ToString());
					m_rank[i].SetIdUserName(rank_data["id"].ToString(), rank_data["name"].ToString());
					m_rank[i].SetUserScore(rank_data["score"].ToString());
					
					NGUITools.SetActive(m_rank[i].gameObject, true);				
					
					if (GlobalSNS.m_userID == rank_data["id"].ToString()) {
						// my rank
						isMyRank = true;
						m_rank[i].SetSendGift(false);
						m_rank[i].SetMyFrame(true);
					}
					else {
						// other's rank
						if (GlobalStorage.IsAppRequestAvailable(rank_data["id"].ToString())) {
							// app rquest is possible to send
							m_rank[i].SetSendGift(true);
						}
						else {
							// app rquest is impossible to send
							m_rank[i].SetSendGift(true);							
						}
						m_rank[i].SetMyFrame(false);
					}
					
				}
				else if (i >= 10 && !isMyRank) {
					// non rank button
					if (GlobalSNS.m_userID == rank_data["id"].ToString()) {
						// my rank
						// rank button
						m_rank[9].SetRank(rank_data["rank"].ToString());
						// When the player ranks below tenth, the player's entry overwrites slot 9,
						// and the break ends the scan.
						m_rank[9].SetIdUserName(rank_data["id"].ToString(), rank_data["name"].ToString());
						m_rank[9].SetUserScore(rank_data["score"].ToString());

						m_rank[9].SetSendGift(false);
						m_rank[9].SetMyFrame(true);
						break;
					}
				}
			}
		}
		else {
			// hide rank button
			for (int i=1; i<10; i++) {
				NGUITools.SetActive(m_rank[i].gameObject, false);				
			}
			m_rank[0].SetRank(string.Empty);
			// When not logged in, slot 0 alone shows the local player with the stored high score.
			m_rank[0].SetIdUserName("0", "LOCAL PLAYER");
			m_rank[0].SetUserScore(GlobalStorage.m_highScore.ToString());
			m_rank[0].SetSendGift(false);
			m_rank[0].SetMyFrame(true);
		}
		
		// This runs last, so its storage-based check sets the final state of every send button.
		UpdateUserRankGiftSend();
	}
	
	public void UpdateUserRankGiftSend()
	{
		Debug.Log("UpdateUserRankGiftSend()");
		
		if (GlobalSNS.m_isFBLoggedIn) {
			for (int i=0; i<m_rank.Length; i++) {
				if (m_rank[i].GetId().Length > 0) {
					if (m_rank[i].GetId() == GlobalSNS.m_userID) {
						// my rank
						m_rank[i].SetSendGift(false);
					}
					else {
						// other's rank
						if (GlobalStorage.IsAppRequestAvailable(m_rank[i].GetId())) {
							// app rquest is possible to send
							m_rank[i].SetSendGift(true);
						}
						else {
							// app rquest is impossible to send
							m_rank[i].SetSendGift(false);							
						}
					}
				}
			}
		}
	}
	
	public void UpdateAppRequest()
	{
		// hide request button
		for (int i=0; i<10; i++) {
			NGUITools.SetActive(m_appRequests[i].gameObject, false);				
		}
		
		if (GlobalSNS.m_isFBLoggedIn) {
			for (int i=0; i<10; i++) {
				Hashtable app_request = GlobalSNS.GetAppRequest(i);
				// Requests are read in order, so the first null ends filling and later slots stay
				// hidden.
				if (app_request == null) return; // no data to update, return;
				
				m_appRequests[i].SetIdUserName(app_request["id"].ToString(), app_request["name"].ToString());
				m_appRequests[i].SetUserScore(app_request["data"].ToString());
				m_appRequests[i].SetMsgId(app_request["msg_id"].ToString());
				
				NGUITools.SetActive(m_appRequests[i].gameObject, true);				
			}
		}
	}
	
}
