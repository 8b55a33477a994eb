/*
 * Shared static state for one run: scene object references, platform and UI flags, speed, score,
 * distance, lives, boss, fever and tutorial values. Reset loads the start-of-run values and builds
 * a spawn type order. UpdateSpeedLevel and ChangeStageLevel raise difficulty, but only in the
 * challenge stage state. StartFeverTime and EndFeverTime switch m_stageType. SetDoremi tracks an
 * eight-step sequence that must be hit strictly in order.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Global data.
/// </summary>
public class GlobalData {

	public static Player m_player;
	public static ObjectSpawner m_objectSpawner;
	public static SpawnManager m_spawnManager;

	public static bool m_landscape = true;
	public static bool m_internetConnection = false;
	public static bool m_fbLoginStart = false;
	public static bool m_fbFirstStart = true;
	public static bool m_fbProcessing = false;
	public static bool m_fbPostScore = false;
	public static bool m_fbLogout = false;

	public static bool m_isPause = false;

	
	// Spawning
	public static ArrayList m_spawnTypes = new ArrayList();
	private static ArrayList m_typeList = new ArrayList();
	/// <summary>
	/// There are m_maxType spawn types in total; the first m_numType entries of m_spawnTypes are
	/// the active ones.
	/// </summary>
	public static int m_maxType = 9;		
	public static int m_numType = 3;
	
	public static float m_moveSpeed;
	public static float m_speed;
	public static float m_prevSpeed;
	public static float m_totalScore;
	public static float m_score;
	public static float m_distance;
	public static int m_starCount;
	public static int m_totalBossClear;
	public static int m_lives;
	public static int m_level;
	public static float m_levelUpTime;
	public static int m_backgroundtype;
	public static float m_obstacleGap;

	public static float m_guage;
	public static float m_guageMax = 10;
	public static int m_coinTimes;

	public static int m_bossType;
	public static bool m_isEndDistance;
	public static string m_extreme;

	public static ItemState m_itemState;
	public static ArrayList m_spawnLevels = new ArrayList();
	public static int m_stage;
	public static bool m_gameOver;
	public static bool m_gameClear;
	public static bool m_isPlaying;

	public static int m_maxLanes = 5;
	//스테이지의 중앙을 0으로 하고 갯수에 따른 곡선 배치 
	public static int m_endLane = 2;

	public static float m_nextBossDistance = 500;

	/// <summary>
	/// The m_is tutorial.
	/// </summary>
	public static bool m_isTutorial = false;

	public static int m_nextFeverStar;

	public static int m_feverStar = 0;

	public static StageType m_stageType;
	public static float m_feverStartTime;
	public static float m_feverEndTime;
	public static int m_feverLevel;


	public static int m_tutorialIndex = 0;
	public static bool m_passTutorial = false;
	public static Boss m_currentBoss = null;

	public static bool m_debugMode = false;
	public static bool m_groundMode = false;

	public static bool[] m_doremi = new bool[8];

	public static int m_rebirthCount = 0;

	public static bool m_directEgg=false;

	public static BuyType m_buyType = BuyType.E_SHOP;



	/// <summary>
	/// Reset this 게임을 시작하기 위한 글로벌 기초값 설정
	/// instance.
	/// </summary>
	public static void Reset(){

		Debug.Log("### GlobalData:Reset() 1");

		m_score = 0;
		m_lives = 3;
		// A run starts at speed 14, which UpdateSpeedLevel raises by one per level to a cap of 26.
		m_speed = 14;
		m_level = 3;
		m_levelUpTime = Time.time;
		m_starCount = 0;
		m_distance = 0;
		m_isEndDistance = false;
		m_backgroundtype = 0;
		m_obstacleGap = 6;
		m_numType = 3;
		m_guage = 0;
		m_coinTimes = 1;
		m_bossType = 0;
		m_stageType = StageType.E_NORMAL;
		m_nextBossDistance = 500;
		m_extreme = "_______";
		m_itemState = ItemState.E_NONE;		
		m_stage = 0;
		m_gameOver = false;
		m_gameClear = false;
		m_isPlaying = false;
		m_totalBossClear = 0;
		m_tutorialIndex = 0;

		// The first fever needs 120 stars.
		m_nextFeverStar = 120;
		m_feverStar = 0;
		m_feverLevel = 1;
		
		m_rebirthCount = 0;

		ResetDoremi();

		InitSpawnTypeList();

		Debug.Log("### GlobalData:Reset() 2");
	}

	//스폰 타입 리스트를 초기화한다. 앞의 타입 뒤로는 무작위 순서로 넣는다.
	private static void InitSpawnTypeList(){
		m_typeList.Clear();
		// With m_maxType 9 and m_numType 3, types 0, 1 and 2 stay first and types 3 to 8 follow in
		// random order.
		for(int i=0; i<m_maxType; i++){
			m_typeList.Insert(i, i);
		}

		m_spawnTypes.Clear();
		for(int i=0; i<m_numType; i++){
			m_spawnTypes.Insert(i, (int)m_typeList[i]);
		}
		m_typeList.RemoveRange(0, m_numType);
		
		int len = m_typeList.Count;
		for(int i=0; i<len; i++){
			// The int overload of Random.Range excludes the upper bound, so ran is always a valid
			// index into the shrinking list.
			int ran = Random.Range(0, m_typeList.Count);
			m_spawnTypes.Add(m_typeList[ran]);
			m_typeList.RemoveAt(ran);
		}

		//스폰되는 오브젝트의 레벨- 5레벨임
		m_spawnLevels.Clear();
		for(int i=0; i<m_maxType; i++){
			// Every spawn type starts at level 3.
			m_spawnLevels.Insert(i, 3);
		}
	}


	public static void UpdateSpeedLevel(){

		if(GlobalStage.GetStageState() != EStageState.E_CHALLENGE) {
			return;
		}

		bool nextLevel = false;

		// A level-up happens at most once every 15 seconds of Time.time, counted from Reset or the
		// previous level-up.
		if(Time.time - m_levelUpTime >= 15){
			nextLevel = true;
			m_levelUpTime = Time.time;
		}
		
		if(nextLevel){
			m_level++;
			m_player.m_roadManager.SetCurveLevel(m_level);			
			m_speed++;
			// Speed climbs from 14 to the cap of 26 in 12 level-ups; after that, each level-up
			// widens the obstacle gap by 0.5 instead, for example from 6 to 6.5.
			if(m_speed > 26){
				m_speed = 26;
				m_obstacleGap += 0.5f;
			}
			
			// Picks one active spawn type at random and raises its spawn level by one.
			int ran = Random.Range(0, m_numType);
			int index = (int)m_spawnTypes[ran];	
			int level = (int)m_spawnLevels[index];
			m_spawnLevels[index] = (int)m_spawnLevels[index] + 1;		// let spawn more variety
			
			// Each level-up activates the next type in m_spawnTypes, up to all m_maxType types.
			m_numType++;
			if(m_numType > m_maxType){
				m_numType = m_maxType;
			}

			Debug.Log("*** LEVEL UP! " + m_level + " speed: " + m_speed);
		}
	}

	/// <summary>
	/// Changes the stage level.
	/// </summary>
	public static void ChangeStageLevel(){
		
		//튜토리얼 모드나 레이스 상태에서는 이벤트 올라가지 않음
		if(GlobalStage.GetStageState() != EStageState.E_CHALLENGE) {
			return;
		}

		m_stage++;
		m_player.m_roadManager.SetCurveStage(m_stage);
		// Spawner levels cycle through 0 to 4, so stage 7 uses level 2.
		int index = m_stage % 5;
		m_objectSpawner.SetLevel(index);
		
		// During a head start the range uses m_prevSpeed; otherwise distance 300 at speed 14 gives
		// a range of 300 to 860.
		if(m_player.GetHeadStart() > 0){
			m_player.m_uiHUD.SetDistanceRange((int)m_distance, (int)(m_distance + 40 * m_prevSpeed));
		}else{
			m_player.m_uiHUD.SetDistanceRange((int)m_distance, (int)(m_distance + 40 * m_speed));
		}
	}

	//피버타임 스타트 엔드 관련
	public static void StartFeverTime(){
		m_feverStartTime = Time.time;
		// Fever lasts 10 seconds from the moment it starts, and each fever raises m_feverLevel.
		m_feverEndTime = m_feverStartTime + 10;
		m_stageType = StageType.E_FEVER;
		m_feverLevel++;
	}
	public static void EndFeverTime(){
		m_stageType = StageType.E_NORMAL;
	}
	
	
	
	// Doremi
	public static void ResetDoremi(){
		for(int i=0; i<8; i++){
			m_doremi[i] = false;
		}
	}
	/// <summary>
	/// Slot 0 always restarts the sequence and returns true. For i above 0, the step fails and
	/// resets every slot if any earlier slot is unset or slot i is already set. Otherwise slot i is
	/// set and true is returned, and reaching slot 7 clears the whole sequence. For example, 0, 1,
	/// 2 succeed, then 4 fails because slot 3 is unset. A negative i returns false and changes
	/// nothing.
	/// </summary>
	public static bool SetDoremi(int i){
		if(i == 0){
			ResetDoremi();
			m_doremi[i] = true;
			return true;
		}else if(i > 0){
			bool ok = false;
			for(int j=0; j<=i; j++){
				if(j == i){
					if(m_doremi[j]){
						ok = true;
						break;
					}
				}else {
					if(!m_doremi[j]){
						ok = true;
						break;
					}
				}
			}
			
			if(!ok){
				m_doremi[i] = true;
				if(i == 7){
					ResetDoremi();
				}
				return true;
			}else {
				ResetDoremi();
			}
		}
		
		return false;
	}
}
