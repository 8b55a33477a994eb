/*
 * Declares the game's shared enumerations for object kinds, stage tiers and types, speed lines,
 * achievements, items, item states and control options, with no behaviour of their own.
 */
using UnityEngine;

public enum EObjectType
{
    ENEMY,
    BLOCK,
    SLIDER,
    BIGBLOCK,
    DROPSHIP,
    BOMB,
    SLIDERUPDOWN,
    SLIDERLEFTRIGHT,
    SLIDERCOMBINED,
    DESCRIPTION
}

public enum EObjectTypeEx
{
    SAW,
    SAWEX,
    ROLLUFO,
    SIDEBAR,
}

public enum EStageState
{
    E_TUTORIAL,
    E_BEGINNER,
    E_ADVANCED,
    E_CHALLENGE
}

public enum ESpeedline
{
	E_NORMAL,
	E_FLY,
}

public enum EArchievement
{
    ClearTutorial,
    Run1000,
    Run2000,
    Run3000,
    Score50000,
    Score100000,
    Boss20,
    Boss10,
    SawWithBomb,
    BigBlockHelmet,
    FlameMask,
    AllUpgraded,
    FullyUpgraded,
    /// <summary>
    /// EMAX comes last, so its value, 13, equals the number of achievements before it.
    /// </summary>
    EMAX
}

public enum EItems
{
    /// <summary>
    /// Values are implicit from 0, so inserting a member shifts every later value; EItem_099, for
    /// example, is 18.
    /// </summary>
    EItem_X2,
    EItem_Fly,
    EItem_Fire,
    EItem_Invincible,
    EItem_Glasses,
    EItem_Helmet,
    EItem_Mask,
    EItem_Min,
    EItem_Magnet,
    EItem_Sandwatch,
    EItem_Box,
    EItem_Head500,
    EItem_Head1000,
    EItem_ExtraLife,
    EItem_Warp,
    EItem_Moose,
    EItem_Fox,
    EItem_Panda,

    EItem_099,
    EItem_299,
    EItem_499,
    EItem_EGG099,
    EItem_EGG299,
    EItem_EGG499,
}

public enum StageType
{
	E_NORMAL,
	E_BOSS,
    E_FEVER,
    E_LAYER,
    E_RESCUE,
}

public enum ItemState
{
    E_NONE,
    E_X2,
    E_FLY,
    E_INVINCIBLE,
    E_FIRE
}

/// <summary>
/// The stored control option (GlobalStorage.m_optionControl): 1 buttons, 2 tilt, 3 swipe.
/// </summary>
public enum OPTION_CONTROL
{
    /// <summary>
    /// Starting at 1 leaves 0 unused, so a default-initialised OPTION_CONTROL matches no named
    /// member.
    /// </summary>
    E_BUTTON = 1,
    E_TILT,
    E_SWIPE,
}
