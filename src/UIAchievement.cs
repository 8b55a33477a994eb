using UnityEngine;

public class UIAchievement : MonoBehaviour
{	
	public UISprite[] m_medal;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	void UpdateMedal()
	{
		// 메달 획득 여부 갱신
		for (int i=0; i<(int)EArchievement.EMAX; i++) 
		{
			bool flag = GlobalAchievement.IsArchieved(i);
			if(flag)
			{
				m_medal[i].spriteName = "medal_on";	
			}
		}
	}
}
