/*
 * Keeps the current stage mode in static state and turns it into the lists of object types that
 * may appear, plus an enemy spawn count. SetStageState is expected to be called before
 * GetCurrentLevel, GetCurrentLevelEx or GetSpawnNum is used. The two list getters build every list
 * on their first call through Initialize. In that build, each higher tier copies the tier below
 * and appends its own types. In challenge mode the base list also depends on GlobalData.m_stage.
 */
using System;
using System.Collections;
using UnityEngine;

// ステージモードなどの管理を行う.
public class GlobalStage
{
	/// <summary>
	/// Only the two list getters check this flag, so GetSpawnNum works even before any list exists.
	/// </summary>
	static Boolean m_initialized = false;

	public static EStageState m_stageState = EStageState.E_CHALLENGE;

	public static ArrayList m_tutorialLevel = new ArrayList();
	public static ArrayList m_beginnerLevel = new ArrayList();
	public static ArrayList m_advancedLevel = new ArrayList();
	public static ArrayList m_challengeLevel = new ArrayList();

	public static ArrayList m_tutorialLevelEx = new ArrayList();
	public static ArrayList m_beginnerLevelEx = new ArrayList();
	public static ArrayList m_advancedLevelEx = new ArrayList();
	public static ArrayList m_challengeLevelEx = new ArrayList();

	public static ArrayList m_tutorialMode = new ArrayList();
	public static ArrayList m_tutorialModeEx = new ArrayList();


	public static void SetStageState( EStageState state )
	{
		m_stageState = state;
	}


	public static EStageState GetStageState()
	{
		return m_stageState;
	}

	
	// 現在出現できるオブジェクト一覧を返す
	public static ArrayList GetCurrentLevel()
	{
		if( m_initialized == false ){ Initialize(); }

		if( m_stageState == EStageState.E_TUTORIAL ){
			// When GlobalData.m_isTutorial is set, the fixed test list replaces the normal
			// tutorial tier.
			if( GlobalData.m_isTutorial ){ return m_tutorialMode; }
			return m_tutorialLevel;
		}else if( m_stageState == EStageState.E_BEGINNER ){
			return m_beginnerLevel;
		}else if( m_stageState == EStageState.E_ADVANCED ){
			return m_advancedLevel;
		}else if( m_stageState == EStageState.E_CHALLENGE ){
			// Stage 0 or below gives tutorial (3 types), 1 gives beginner (7), 2 gives advanced
			// (8), and 3 or more gives challenge (9). For example, m_stage 2 returns the advanced
			// list.
			if      ( GlobalData.m_stage < 1 ){ return m_tutorialLevel; }
			else if ( GlobalData.m_stage < 2 ){ return m_beginnerLevel; }
			else if ( GlobalData.m_stage < 3 ){ return m_advancedLevel; }
			return m_challengeLevel;
		}

		// An unmatched state returns null, so callers must handle a missing list.
		return null;
	}
	

	// 現在出現できるExオブジェクト一覧を返す
	public static ArrayList GetCurrentLevelEx()
	{
		if( m_initialized == false ){ Initialize(); }
		
		// Unlike the base lists, challenge Ex ignores m_stage. The tutorial and beginner Ex lists
		// stay empty.
		if( m_stageState == EStageState.E_TUTORIAL ){
			if( GlobalData.m_isTutorial ){ return m_tutorialModeEx; }
			return m_tutorialLevelEx;
		}else if( m_stageState == EStageState.E_BEGINNER ){
			return m_beginnerLevelEx;
		}else if( m_stageState == EStageState.E_ADVANCED ){
			return m_advancedLevelEx;
		}else if( m_stageState == EStageState.E_CHALLENGE ){
			return m_challengeLevelEx;
		}
		
		return null;
	}


	public static void Initialize()
	{
		Debug.Log( "### GlobalStage:Initialize() 1" );

		InitLevels();
		InitLevelsEx();
		// The flag is set only after both lists are built. A direct call rebuilds everything,
		// because each list is cleared first.
		m_initialized = true;
		
		Debug.Log( "### GlobalStage:Initialize() 1" );
	}


	/// ステージなどの進行状況の管理

	// 各ステージに登場できるオブジェクトを設定
	private static void InitLevels()
	{
		// 初期化
		m_tutorialLevel.Clear();
		// Clearing matters because InsertRange and Add only append, so a second Initialize would
		// otherwise duplicate entries.
		m_beginnerLevel.Clear();
		m_advancedLevel.Clear();
		m_challengeLevel.Clear();

		// チュートリアル
		m_tutorialLevel.Add( EObjectType.ENEMY );// 敵
		m_tutorialLevel.Add( EObjectType.BLOCK );// ブロック
		m_tutorialLevel.Add( EObjectType.SLIDER );//スライダー

		// ビギナー (チュートリアルを含む)
		m_beginnerLevel.InsertRange( 0, m_tutorialLevel );
		// Beginner copies the tutorial entries first, so the tutorial block must be filled before
		// this one.
		m_beginnerLevel.Add( EObjectType.BIGBLOCK );// ビッグブロック
		m_beginnerLevel.Add( EObjectType.DROPSHIP );// ドロップシップ
		m_beginnerLevel.Add( EObjectType.BOMB );// 爆弾
		m_beginnerLevel.Add( EObjectType.SLIDERUPDOWN );//スライダー上下

		// アドバンスド (ビギナーを含む)
		m_advancedLevel.InsertRange( 0, m_beginnerLevel );
		m_advancedLevel.Add( EObjectType.SLIDERLEFTRIGHT );//スライダー左右

		// チャレンジ (アドバンスドを含む)
		m_challengeLevel.InsertRange( 0, m_advancedLevel );
		m_challengeLevel.Add( EObjectType.SLIDERCOMBINED );//スライダー結合


		// チュートリアル用の出現敵
		// プレイヤー以外の行動をテストしたり、仕様変更を確認するために使用
		// 攻撃側の色が確認できるように、防御が多め
		m_tutorialMode.Clear();
		m_tutorialMode.Add( EObjectType.BLOCK );
		m_tutorialMode.Add( EObjectType.SLIDER );
		m_tutorialMode.Add( EObjectType.SLIDER );
		m_tutorialMode.Add( EObjectType.BLOCK );
		m_tutorialMode.Add( EObjectType.BIGBLOCK );
		m_tutorialMode.Add( EObjectType.ENEMY );
		m_tutorialMode.Add( EObjectType.BOMB );
		m_tutorialMode.Add( EObjectType.BLOCK );
		m_tutorialMode.Add( EObjectType.BLOCK );
	}


	// 各ステージに登場できるExオブジェクトを設定
	private static void InitLevelsEx()
	{
		// 初期化
		m_tutorialLevelEx.Clear();
		m_beginnerLevelEx.Clear();
		m_advancedLevelEx.Clear();
		m_challengeLevelEx.Clear();

		// アドバンスド
		m_advancedLevelEx.Add( EObjectTypeEx.SAW );// ソー
		m_advancedLevelEx.Add( EObjectTypeEx.SAWEX );// ソーEx

		// チャレンジ (アドバンスドを含む)
		m_challengeLevelEx.InsertRange( 0, m_advancedLevelEx );
		// The challenge Ex list ends as SAW, SAWEX, ROLLUFO.
		m_challengeLevelEx.Add( EObjectTypeEx.ROLLUFO );// ロールUFO
		
		// チュートリアル用の出現敵
		m_tutorialModeEx.Clear();
	}


	// 敵の出現数を返す
	public static int GetSpawnNum( int range )
	{
		if( m_stageState == EStageState.E_TUTORIAL ){
			return 1;
		}else if( m_stageState == EStageState.E_BEGINNER ){
			return 2;
		}else if( m_stageState == EStageState.E_ADVANCED ){
			return 3;
		}else if( m_stageState == EStageState.E_CHALLENGE ){
			// The integer Random.Range excludes its maximum, so it yields 200 to 599. Integer
			// division by 100 then gives 2, 3, 4 or 5 with equal odds; for example, 437 becomes 4.
			int point = UnityEngine.Random.Range( 200, 600 ) / 100;
			return point;
		}

		// Any other state spawns nothing.
		return 0;
	}
}
