/*
 * During a tutorial, each hit by a non-coin actor shows the next tip for the current control
 * option, at most once every three seconds. Once the tips run out, hits invoke the boss spawn
 * instead. ReadyGo shows the ready messages two seconds apart and then ends the tutorial.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
	public string[] m_msgButton;  
	public string[] m_msgTilt;  	
	public string[] m_msgSwipe;
	public string[] m_msgReadyGo;
	string[] m_currentMsg;
	int m_index;
	int m_indexReady;
	float m_lastCollisionTime;
	
	// Use this for initialization
	void Start ()
	{	
		Reset ();
	}
	
	public void Reset()
	{
		m_index = 0;
		m_indexReady = 0;
		// If the option matches none of the three controls, m_currentMsg keeps its old value,
		// which is null on the first Reset.
		if(GlobalStorage.m_optionControl == (int)OPTION_CONTROL.E_BUTTON)
		{
			m_currentMsg = m_msgButton;
		}
		else if(GlobalStorage.m_optionControl == (int)OPTION_CONTROL.E_TILT)
		{
			m_currentMsg = m_msgTilt;
		}
		else if(GlobalStorage.m_optionControl == (int)OPTION_CONTROL.E_SWIPE)
		{
			m_currentMsg = m_msgSwipe;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{	
		if(GlobalData.m_stageType == StageType.E_BOSS)
			return;
		
		if(GlobalData.m_isPlaying == false)
			return;
		
		// 튜토리얼 스테이지 유무 
		if(GlobalData.m_isTutorial == false)
			return;
		
		// 3초이내 한번만
		if(Time.time - m_lastCollisionTime < 3.0f)
			return;
		
		Actor actor = other.transform.GetComponentInChildren<Actor>();
		if(actor && actor.tag != "coin")
		{	
			// Only actor hits restart the cooldown, so coins never block tips. Because the time
			// starts at 0, no tip can show during the first three seconds.
			m_lastCollisionTime = Time.time;
			
			// With 3 tips, hits one to three show tips 0..2, and every later hit invokes SpawnBoss
			// again.
			if(m_index >= m_currentMsg.Length)
			{
				// boss 생성
				GlobalData.m_objectSpawner.Invoke("SpawnBoss", 0.1f);
				
				return;
			}
			
			GlobalData.m_player.m_uiHUD.OpenTutorialTip(m_index, m_currentMsg[m_index]);
			m_index++;
		}	
	}
	
	void  ReadyGo()
	{
		if(m_indexReady >= m_msgReadyGo.Length)
		{	
			GlobalStorage.TutorialOff();
			GlobalData.m_isTutorial = false;
			
			GlobalData.m_player.m_uiHUD.CloseGameMessage();
		    
			this.gameObject.SetActiveRecursively(false);
			
			GlobalData.m_stageType = StageType.E_NORMAL;
			
			// 처음 플레이시에만 적용
			GlobalData.m_passTutorial = true;
			
			// 튜토리얼 성공
			GlobalAchievement.AchievementSuccess((int)EArchievement.ClearTutorial);

			GlobalData.m_player.m_uiHUD.StartTutorialCompleted();
			
			GlobalData.m_player.TutorialOver();
			
			return;
		}
		
		GlobalData.m_player.m_uiHUD.OpenGameMessage(m_msgReadyGo[m_indexReady]);
		m_indexReady++;
		
		// It reschedules itself, so with N ready messages the closing branch runs on call N+1, 2N
		// seconds after the first call.
		Invoke("ReadyGo", 2.0f);
	}	
}
