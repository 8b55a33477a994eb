/*
 * Tracks which achievements the player has earned. The state is a static flag array indexed by
 * EArchievement values, plus name and ID lists that Init fills once in the same index order.
 * UpdateAchievement polls distance and score thresholds in GlobalData, and AchievementSuccess
 * marks event-driven achievements directly. Both set a flag only if it is not already set, and
 * append the index to m_newArchieved, which StartGame and Clear empty. GetAchievementLabel turns
 * the flags into a colour-tagged, newline-separated list.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Global achievement.
/// </summary>
public class GlobalAchievement{
	private static bool m_initialized = false;
	/// <summary>
	/// Flag i belongs to the name and ID at position i in the lists that Init fills.
	/// </summary>
	public static bool[] m_bIsArchieved = new bool[(int)EArchievement.EMAX];
	/// <summary>
	/// Holds boxed int indices of achievements earned since the last StartGame or Clear.
	/// </summary>
	public static ArrayList m_newArchieved = new ArrayList();
	public static ArrayList m_ArchieveName = new ArrayList();
	private static ArrayList m_ArchievementID = new ArrayList();	

	/// <summary>
	/// Holds the egg reward for each achievement, in the same order as the names; there are 13
	/// entries for 13 names.
	/// </summary>
	public static int[] m_AchivementEgg = {5, 5, 5, 10,  10, 15, 15, 20, 20, 20,   20, 30, 30};		//업적 보상 계란 수

	/// <summary>
	/// Init this instance.
	/// </summary>
	public static void Init(){
		// This guard keeps repeated Init calls from appending a second copy of every name and ID.
		if(!m_initialized){
			m_initialized = true;
			
			m_ArchieveName.Add("Clear Tutorial Mode");
			m_ArchieveName.Add("Run 1,000 Meters");
			m_ArchieveName.Add("Run 2,000 Meters");
			m_ArchieveName.Add("Run 3,000 Meters");
			m_ArchieveName.Add("Score 50,000 Points");
			m_ArchieveName.Add("Score 100,000 Points");
			m_ArchieveName.Add("Clear Boss in 20 Sec");
			m_ArchieveName.Add("Clear Boss in 10 Sec");
			m_ArchieveName.Add("Crash Big Saw with Bomb");
			m_ArchieveName.Add("Crash Big Block with Helmet");
			m_ArchieveName.Add("Survive with FlameMask");
			m_ArchieveName.Add("All Actions Are Upgraded");
			m_ArchieveName.Add("An Action Is Fully Upgraded");
			
			// IDs must stay in the same order as the names above, because both lists share the
			// flag index.
			m_ArchievementID.Add("ClearTutorial");
			m_ArchievementID.Add("Run1000");
			m_ArchievementID.Add("Run2000");
			m_ArchievementID.Add("Run3000");
			m_ArchievementID.Add("Score50000");
			m_ArchievementID.Add("Score100000");
			m_ArchievementID.Add("Boss20");
			m_ArchievementID.Add("Boss10");
			m_ArchievementID.Add("SawWithBomb");
			m_ArchievementID.Add("BigBlockHelmet");
			m_ArchievementID.Add("FlameMask");
			m_ArchievementID.Add("AllUpgraded");
			m_ArchievementID.Add("FullyUpgraded");
		}
	}
	
	// 업적 리스트를 문자열로 만드는 함수,
	// 성취여부에 따라 색상을 다르게 적용
	public static string GetAchievementLabel(){
		
		string str = string.Empty;
		
		// Reads m_ArchieveName[i] for every index up to EMAX, so Init must have run first.
		for(int i=0; i<(int)EArchievement.EMAX; i++){
			if(m_bIsArchieved[i]){
				// Earned entries get the orange hex colour tag and unearned ones grey; "[-]"
				// closes the tag and a newline ends each entry.
				str += "[C6841C]";
			}else{
				str += "[BBBBBB]";
			}
			str += m_ArchieveName[i];
			str += "[-]\n";
			
		}
		
		return str;
	}

	// 업적 달성 여부를 체크 하는 함수
	public static bool IsArchieved(int index){
		return m_bIsArchieved[index];
	}

	/// <summary>
	/// Starts the game.
	/// </summary>
	public static void StartGame(){
		m_newArchieved.Clear();
	}
	public static void Clear(){
		m_newArchieved.Clear();
	}
		
	/// <summary>
	/// Checks the archieved.
	/// </summary>
	/// <returns><c>true</c>, if archieved was checked, <c>false</c> otherwise.</returns>
	/// <param name="index">Index.</param>
	private static bool CheckArchieved(int index){
		
		// Thresholds are inclusive, so a distance of 2500 passes Run1000 and Run2000 but not
		// Run3000.
		if(index == (int)EArchievement.Run1000){
			if(GlobalData.m_distance >= 1000)
				return true;
			return false;
		}else if(index == (int)EArchievement.Run2000){
			if(GlobalData.m_distance >= 2000)
				return true;
			return false;
		}else if(index == (int)EArchievement.Run3000){
			if(GlobalData.m_distance >= 3000)
				return true;
			return false;
		}else if(index == (int)EArchievement.Score50000){
			if(GlobalData.m_totalScore >= 50000)
				return true;
			return false;
		}else if(index == (int)EArchievement.Score100000){
			if(GlobalData.m_totalScore >= 100000)
				return true;
			return false;
		}else {
			return false;
		}
	}
	
	/// <summary>
	/// Updates the achieved.
	/// </summary>
	public static void UpdateAchievement(){
		for(int i=0; i<(int)EArchievement.EMAX; i++){			
			// The flag is tested first, so an earned achievement is neither re-checked nor added
			// to the new list a second time.
			if(!m_bIsArchieved[i] && CheckArchieved(i)){
				m_newArchieved.Add(i);
				m_bIsArchieved[i] = true;
			}
		}
	}
	/// <summary>
	/// Reports the achieved.
	/// </summary>
	/// <param name="i">The index.</param>
	public static void AchievementSuccess(int i){
		// Uses the same once-only rule as UpdateAchievement, for achievements triggered by
		// gameplay events.
		if(!m_bIsArchieved[i]){
			m_newArchieved.Add(i);
			m_bIsArchieved[i] = true;
		}
	}

	public static void EndGame(long highScore, long distance, long stars, long totalBossClears){
	}
	
	
	/// <summary>
	/// Initials the report from saved stat.
	/// </summary>
	public static void InitialReportFromSavedStat(){
		
		EndGame(GlobalStorage.m_highScore, GlobalStorage.m_maxDistance, GlobalStorage.m_mostStars, GlobalStorage.m_totalBossClear);
		
		Debug.Log ("*** InitialReport()");
		
		//이미 성취한 업적을 보고한다.
		for(int i=0; i<(int)EArchievement.EMAX; i++){
			Debug.Log(" i: " + i);
			Debug.Log("*** m_bIsArchieved[] " + i + " : " + m_bIsArchieved[i]);
			
			if(m_bIsArchieved[i]){
				Debug.Log("***ReportAchievementProgress ");
			}
		}
	}

	public static void InitialReportFromGameCenter(){
		GlobalStorage.EndGame(false, 0, 0, 0, 0);
	}	
	
	/// <summary>
	/// Instants the achievement success.
	/// </summary>
	/// <param name="index">Index.</param>
	public static void InstantAchievementSuccess(int index) {
		// Marks the achievement, runs EndGame, then empties the new-achievement list.
		AchievementSuccess(index);
		EndGame(0, 0, 0, 0);
		Clear();
	}
}
