/*
 * Keeps the player's saved game state in static fields. Initialize loads them from PlayerPrefsEx
 * keys, and each method that changes a field writes it back. Initialize must run first: it
 * initializes PlayerPrefsEx, reads each value with a default, builds the upgrade and character
 * lists, and once converts stored achievements into golden eggs. EndGame folds a finished run into
 * records and totals, then SaveAchievement pays for newly earned achievements and passes the stats
 * on to GlobalAchievement. Shop, upgrade, reward and item-use methods check a star or egg balance,
 * change the field, set its key and save, and return whether they did anything.
 */
using UnityEngine;
using System.Collections;

public class GlobalStorage  {
    /// <summary>
    /// Guards Initialize, so a second call returns before touching PlayerPrefsEx again.
    /// </summary>
    static private bool m_initialized = false;

    public static float m_version;
    public static int m_updateEgg;
    public static int m_star;
    public static int m_egg;               // Golden Egg
    public static int m_highScore;
    public static int m_maxDistance;
    public static int m_mostStars;
    public static int m_totalPlay;
    public static int m_totalDistance;
    public static int m_totalStars;
    public static int m_totalBossClear;

    public static int m_itemGlasses;
    public static int m_itemHelmet;
    public static int m_itemMask;
    public static int m_itemExtraLife;
    public static int m_itemHead500;
    public static int m_itemHead1000;
    public static int m_itemWarp;

    /// <summary>
    /// Upgrade levels start at 1, the same default Initialize reads with. A level is also the index
    /// into m_prices for the cost of the next upgrade.
    /// </summary>
    public static int m_x2Level = 1;
    public static int m_flyLevel = 1;
    public static int m_invincibleLevel = 1;
    public static int m_fireLevel = 1;
    public static int m_minStarLevel = 1;
    public static int m_magnetLevel = 1;
    public static int m_sandwatchLevel = 1;


    public static int m_optionSound;
    public static int m_optionControl;
    public static int m_optionVibe;        // vibration

    public static int m_unlockLevel;
    /// <summary>
    /// Bit mask of bought characters. BuyChar tests and sets the bit it is given.
    /// </summary>
    public static int m_unlockChar;
    public static int m_currnetChar;

    /// <summary>
    /// Bit flags: 1 is set once the Facebook star reward is paid, and 2 once the Twitter one is.
    /// </summary>
    public static int m_postSNS;
    public static int m_tutorialON;

    public static int m_warpDistance;
    public static int m_warpScore;
    public static int m_warpMultiplier;
    public static int m_warpStage;
    public static float m_warpSpeed;

    /// <summary>
    /// Fixed item prices in stars, except m_priceWarp, which BuyWarp charges in eggs.
    /// </summary>
    public static int m_priceBox = 2000;
    public static int m_priceGlasses = 300;
    public static int m_priceHelmet = 300;
    public static int m_priceMask = 300;
    public static int m_priceHead500 = 300;
    public static int m_priceHead1000 = 500;
    public static int m_priceExtraLife = 1000;
    public static int m_priceWarp = 30;

    public static int m_priceFox = 30000;
    public static int m_pricePanda = 30000;
    public static int m_priceMoose = 30000;

    /// <summary>
    /// Filled by Initialize and null until it runs, so an upgrade method called earlier fails on
    /// m_prices[level].
    /// </summary>
    public static ArrayList m_prices;
    /// <summary>
    /// Filled by Initialize as parallel lists: entry i of m_charNames, m_charDescs and m_charPrices
    /// describe the same character.
    /// </summary>
    public static ArrayList m_charNames;
    public static ArrayList m_charDescs;
    public static ArrayList m_charPrices;

    /// <summary>
    /// How many of each star pack has been bought, under the keys BuyStar counts with.
    /// </summary>
    public static int m_star10K = 0;
    public static int m_star50K = 0;
    public static int m_star100K = 0;

    public static bool m_IAPAvailable = false;

    /// <summary>
    /// Egg cost of a rebirth, indexed by GlobalData.m_rebirthCount: 5, then 15, then 25. There is
    /// no entry for a fourth rebirth.
    /// </summary>
    public static int  [] m_rebirthEgg = { 5, 15, 25 };

    public GlobalStorage()
    {
    }

    public static void Initialize()
    {
		Debug.Log("### GlobalStorage:Initialize() 1");
		if (m_initialized == true)
		{
			return;
		}

        // PlayerPrefsEx has to be ready before any of the reads below.
        PlayerPrefsEx.Init();

        m_initialized = true;
        bool bUpdate = false;
        // A stored version other than 0.9 is replaced by 0.9 and saved at once. This includes the
        // default 0 on a first run.
        m_version = PlayerPrefsEx.GetFloat("Version", 0);
        if (m_version != 0.9f )
        {
            bUpdate = true;
            PlayerPrefsEx.SetFloat("Version", 0.9f);
            PlayerPrefsEx.Save();
        }
        
        // 0 means stored achievements have not yet been paid out in eggs. Both the achievement
        // loop and the final block of Initialize act on it.
        m_updateEgg = PlayerPrefsEx.GetInt("UpdateEgg", 0);
        m_star = PlayerPrefsEx.GetInt("Star", 0);
        m_egg = PlayerPrefsEx.GetInt("Egg", 0);
        m_maxDistance = PlayerPrefsEx.GetInt("MaxDistance", 0);
        m_highScore = PlayerPrefsEx.GetInt("HighScore", 0);
        m_mostStars = PlayerPrefsEx.GetInt("MostStars", 0);
        m_totalPlay = PlayerPrefsEx.GetInt("TotalPlay", 0);
        m_totalDistance = PlayerPrefsEx.GetInt("TotalDistance", 0);
        m_totalStars = PlayerPrefsEx.GetInt("TotalStars", 0);
        m_totalBossClear = PlayerPrefsEx.GetInt("TotalBossClear", 0);

        m_x2Level = PlayerPrefsEx.GetInt("X2Level", 1);
        m_flyLevel = PlayerPrefsEx.GetInt("FlyLevel", 1);
        m_invincibleLevel = PlayerPrefsEx.GetInt("InvincibleLevel", 1);
        m_fireLevel = PlayerPrefsEx.GetInt("FireLevel", 1);
        m_minStarLevel = PlayerPrefsEx.GetInt("MinStar", 1);
        m_magnetLevel = PlayerPrefsEx.GetInt("MagnetLevel", 1);
        m_sandwatchLevel = PlayerPrefsEx.GetInt("SandwatchLevel", 1);

        m_itemGlasses = PlayerPrefsEx.GetInt("ItemGlasses", 0);
        m_itemHelmet = PlayerPrefsEx.GetInt("ItemHelmet", 0);
        m_itemMask = PlayerPrefsEx.GetInt("ItemMask", 0);
        m_itemExtraLife = PlayerPrefsEx.GetInt("ItemExtraLife", 0);
        m_itemHead500 = PlayerPrefsEx.GetInt("ItemHead500", 0);
        m_itemHead1000 = PlayerPrefsEx.GetInt("ItemHead1000", 0);
        m_itemWarp = PlayerPrefsEx.GetInt("ItemWarp", 0);

        m_star10K = PlayerPrefsEx.GetInt("star10k", 0);
        m_star50K = PlayerPrefsEx.GetInt("star50k", 0);
        m_star100K = PlayerPrefsEx.GetInt("star100k", 0);

        // Sound defaults to on. A stored 0 pauses Unity's AudioListener and sets its volume to 0
        // at startup.
        m_optionSound = PlayerPrefsEx.GetInt("OptionSound", 1);
        if (m_optionSound == 0)
        {
            AudioListener.pause = true;
            AudioListener.volume = 0.0f;
        }

        m_optionControl = PlayerPrefsEx.GetInt("OptionControl", 1);
        m_optionVibe = PlayerPrefsEx.GetInt("OptionVibe", 1);

        m_unlockLevel = PlayerPrefsEx.GetInt("UnockLevel", 0);
        // The value read from "UnockLevel" is replaced here, so the unlock level in use is always
        // 4.
        m_unlockLevel = 4;  // temporaly
        m_unlockChar = PlayerPrefsEx.GetInt("UnlockChar", 0);
        m_currnetChar = PlayerPrefsEx.GetInt("CurrentChar", 0);

        m_postSNS = PlayerPrefsEx.GetInt("PostSNS", 0);

        m_tutorialON = PlayerPrefsEx.GetInt("Tutorial", 1);

        m_warpDistance = PlayerPrefsEx.GetInt("WarpDistance", 0);
        m_warpScore = PlayerPrefsEx.GetInt("WarpScore", 0);
        m_warpMultiplier = PlayerPrefsEx.GetInt("WarpMultiplier", 0);
        m_warpStage = PlayerPrefsEx.GetInt("WarpStage", 0);
        m_warpSpeed = PlayerPrefsEx.GetFloat("WarpSpeed", 10.0f);

        // Achievement i is stored under the key "A" followed by i, and any positive value counts
        // as achieved. GlobalAchievement.m_bIsArchieved mirrors this in memory.
        for (int i = 0; i < (int)EArchievement.EMAX; ++i)
        {
            int archieved = PlayerPrefsEx.GetInt("A" + i, 0);
            bool isArchieved = false;
            if (archieved > 0)
            {
                isArchieved = true;
            }
            // One-time payout: while UpdateEgg is 0, each stored achievement adds its egg reward.
            // For example, two achieved entries worth a and b eggs raise m_egg by a+b.
            if (m_updateEgg == 0 && isArchieved == true)
            {
                m_egg += GlobalAchievement.m_AchivementEgg[i];
            }
            GlobalAchievement.m_bIsArchieved[i] = isArchieved;
            Debug.Log("*** GlobalAchievement.m_bIsArchieved[i] = " + GlobalAchievement.m_bIsArchieved[i]);
        }

        // Entry n is the star cost of raising an upgrade from level n to n+1. Level 1 costs 500, 2
        // costs 1200, 3 costs 3000, 4 costs 7500 and 5 costs 12000. Entry 0 is only reached at
        // level 0.
        m_prices = new ArrayList();
        m_prices.Add(0);
        m_prices.Add(500);
        m_prices.Add(1200);
        m_prices.Add(3000);
        m_prices.Add(7500);
        m_prices.Add(12000);

        m_charPrices = new ArrayList();
        m_charPrices.Add(0);
        m_charPrices.Add(30000);
        m_charPrices.Add(30000);
        m_charPrices.Add(30000);
        m_charPrices.Add(70000);
        m_charPrices.Add(70000);
        m_charPrices.Add(70000);
        m_charPrices.Add(120000);
        m_charPrices.Add(120000);
        m_charPrices.Add(120000);

        m_charNames = new ArrayList();
        m_charNames.Add("Dino");
        m_charNames.Add("Dodge Fox");
        m_charNames.Add("Panda");
        m_charNames.Add("Moose");
        m_charNames.Add("Dino1");
        m_charNames.Add("Dino2");
        m_charNames.Add("Dino3");
        m_charNames.Add("Dino4");
        m_charNames.Add("Dino5");
        m_charNames.Add("Dino6");

        m_charDescs = new ArrayList();
        m_charDescs.Add("Dino");
        m_charDescs.Add("Dodge Fox");
        m_charDescs.Add("Panda");
        m_charDescs.Add("Moose");
        m_charDescs.Add("Dino1");
        m_charDescs.Add("Dino2");
        m_charDescs.Add("Dino3");
        m_charDescs.Add("Dino4");
        m_charDescs.Add("Dino5");
        m_charDescs.Add("Dino6");

        // Saving the new egg total together with UpdateEgg = 1 keeps the achievement payout to a
        // single start.
        if (m_updateEgg == 0)
        {
            PlayerPrefsEx.SetInt("Egg", m_egg);
            PlayerPrefsEx.SetInt("UpdateEgg", 1);
            PlayerPrefsEx.Save();
        }
		Debug.Log("### GlobalStorage:Initialize() 2");
    }

    /// <summary>
    /// Pays out GlobalAchievement.m_newArchieved: each entry not yet stored as 1 is marked under
    /// "A" plus its index, and its egg reward is added. Eggs are saved only when the list has
    /// entries. The four stats then go to GlobalAchievement.EndGame; callers pass 0 for a stat with
    /// nothing new.
    /// </summary>
    static void SaveAchievement(long highScore, long distance, long stars, long totalBossClears)
    {
        for (int i = 0; i < GlobalAchievement.m_newArchieved.Count; ++i)
        {
            // One already saved was rewarded when it was saved.
            if (PlayerPrefsEx.GetInt("A" + GlobalAchievement.m_newArchieved[i], 0) == 1) continue;
            PlayerPrefsEx.SetInt("A" + GlobalAchievement.m_newArchieved[i], 1);
            m_egg += GlobalAchievement.m_AchivementEgg[(int)GlobalAchievement.m_newArchieved[i]];
        }
        if (GlobalAchievement.m_newArchieved.Count > 0)
        {
            PlayerPrefsEx.SetInt("Egg", m_egg);
            PlayerPrefsEx.Save();
        }
        GlobalAchievement.EndGame(highScore, distance, stars, totalBossClears);
    }

    /// <summary>
    /// 유닛이 죽을때!!!
    /// </summary>
    /// <param name="score">점수</param>
    /// <param name="distance">유닛이 죽었을때의 거리</param>
    public static void EndGame(bool isGameClear, int star, int score, int distance, int bossClear)
    {
        // These stay 0 unless the run sets a record, so SaveAchievement receives only the values
        // that improved.
        long highScore = 0;
        long longDistance = 0;
        long mostStars = 0;
        long totalBossEclears = 0;

        // The run's stars are banked first, whatever happens below.
        m_star += star;
        PlayerPrefsEx.SetInt("Star", m_star);

        // The result-screen flags are cleared so that only records broken by this run show. This
        // is skipped when there is no player.
        if (GlobalData.m_player != null)
        {
            GlobalData.m_player.m_uiManager.m_isHighScore = false;
            GlobalData.m_player.m_uiManager.m_isLongDistance = false;
            GlobalData.m_player.m_uiManager.m_isMostStars = false;
        }

        Debug.Log("***************** GlobalStorage::EndGame()");

        if (m_highScore < score)
        {
            m_highScore = score;
            // While logged in to Facebook, a new high score is kept in memory but not written to
            // "HighScore".
            if (GlobalSNS.m_isFBLoggedIn == false)
            {
                PlayerPrefsEx.SetInt("HighScore", m_highScore);
            }
            highScore = score;
            if (GlobalData.m_player != null) GlobalData.m_player.m_uiManager.m_isHighScore = true;
            Debug.Log("if (m_highScore < score) ");
        }
       
        if (m_maxDistance < distance)
        {
            m_maxDistance = distance;
            PlayerPrefsEx.SetInt("MaxDistance", m_maxDistance);

            longDistance = distance;
            if (GlobalData.m_player != null) GlobalData.m_player.m_uiManager.m_isLongDistance = true;
        }
        // Compares the stars of this single run, not the running total.
        if (m_mostStars < star)
        {
            m_mostStars = star;
            PlayerPrefsEx.SetInt("MostStars", m_mostStars);

            mostStars = star;
            if (GlobalData.m_player != null) GlobalData.m_player.m_uiManager.m_isMostStars = true;
        }

        m_totalPlay++;
        PlayerPrefsEx.SetInt("TotalPlay", m_totalPlay);

        m_totalDistance += distance;
        PlayerPrefsEx.SetInt("TotalDistance", m_totalDistance);

        m_totalStars += star;
        PlayerPrefsEx.SetInt("TotalStars", m_totalStars);

        // Example: a total of 3 plus bossClear 2 gives 5. That cumulative 5, not the run's 2, is
        // passed on as the boss stat.
        if (bossClear > 0)
        {
            m_totalBossClear += bossClear;
            PlayerPrefsEx.SetInt("TotalBossClear", m_totalBossClear);
            totalBossEclears = m_totalBossClear;
        }
        
        // Runs before the final Save, which then flushes every key set above.
        SaveAchievement(highScore, longDistance, mostStars, totalBossEclears);

        PlayerPrefsEx.Save();
    }
	
	// 슈퍼스타 업그레이드
	public static bool UpgradeX2()
	{
        // The level must stay within 1 to 5, because level n charges m_prices[n] and there is no
        // entry at 6, so indexing throws. Example: at level 3 the cost is 3000 stars and the level
        // becomes 4.
        int level = m_x2Level;
        int cost = (int)m_prices[level];
        if (m_star >= cost)
        {
            m_star -= cost;
            ++m_x2Level;
            PlayerPrefsEx.SetInt("Star", m_star);
            PlayerPrefsEx.SetInt("X2Level", m_x2Level);
            PlayerPrefsEx.Save();

            // Passing level 5, by buying the 12000 step, earns FullyUpgraded. SaveAchievement then
            // pays its eggs right away.
            if (m_x2Level > 5)
            {
                GlobalAchievement.AchievementSuccess((int)EArchievement.FullyUpgraded);
                SaveAchievement(0, 0, 0, 0);
            }

            // AllUpgraded needs each of these five upgrades bought at least once; magnet and
            // sandwatch are not part of it. The check repeats on every later upgrade, and
            // SaveAchievement skips any achievement already stored as 1.
            if (m_x2Level > 1 && m_flyLevel > 1 && m_fireLevel > 1 && m_invincibleLevel> 1 && m_minStarLevel > 1)
            {
                GlobalAchievement.AchievementSuccess((int)EArchievement.AllUpgraded);
                SaveAchievement(0, 0, 0, 0);
            }
            return true;
        }
        return false;
	}

    public static bool UpgradeFly()
    {
        // Same steps and achievement checks as UpgradeX2, applied to the fly level and its key.
        int level = m_flyLevel;
        int cost = (int)m_prices[level];
        if (m_star >= cost)
        {
            m_star -= cost;
            ++m_flyLevel;
            PlayerPrefsEx.SetInt("Star", m_star);
            PlayerPrefsEx.SetInt("FlyLevel", m_flyLevel);
            PlayerPrefsEx.Save();

            if (m_flyLevel > 5)
            {
                GlobalAchievement.AchievementSuccess((int)EArchievement.FullyUpgraded);
                SaveAchievement(0, 0, 0, 0);
            }

            if (m_x2Level > 1 && m_flyLevel > 1 && m_fireLevel > 1 && m_invincibleLevel> 1 && m_minStarLevel > 1)
            {
                GlobalAchievement.AchievementSuccess((int)EArchievement.AllUpgraded);
                SaveAchievement(0, 0, 0, 0);
            }

            return true;
        }
        return false;
    }

    public static bool UpgradeInvincible()
    {
        // Same steps and achievement checks as UpgradeX2, applied to the invincible level and its
        // key.
        int level = m_invincibleLevel;
        int cost = (int)m_prices[level];
        if (m_star >= cost)
        {
            m_star -= cost;
            ++m_invincibleLevel;
            PlayerPrefsEx.SetInt("Star", m_star);
            PlayerPrefsEx.SetInt("InvincibleLevel", m_invincibleLevel);
            PlayerPrefsEx.Save();

            if (m_invincibleLevel > 5)
            {
                GlobalAchievement.AchievementSuccess((int)EArchievement.FullyUpgraded);
                SaveAchievement(0, 0, 0, 0);
            }

            if (m_x2Level > 1 && m_flyLevel > 1 && m_fireLevel > 1 && m_invincibleLevel > 1 && m_minStarLevel > 1)
            {
                GlobalAchievement.AchievementSuccess((int)EArchievement.AllUpgraded);
                SaveAchievement(0, 0, 0, 0);
            }

            return true;
        }
        return false;
    }

    public static bool UpgradeFire()
    {
        // Same steps and achievement checks as UpgradeX2, applied to the fire level and its key.
        int level = m_fireLevel;
        int cost = (int)m_prices[level];
        if (m_star >= cost)
        {
            m_star -= cost;
            ++m_fireLevel;
            PlayerPrefsEx.SetInt("Star", m_star);
            PlayerPrefsEx.SetInt("FireLevel", m_fireLevel);
            PlayerPrefsEx.Save();

            if (m_fireLevel > 5)
            {
                GlobalAchievement.AchievementSuccess((int)EArchievement.FullyUpgraded);
                SaveAchievement(0, 0, 0, 0);
            }

            if (m_x2Level > 1 && m_flyLevel > 1 && m_fireLevel > 1 && m_invincibleLevel> 1 && m_minStarLevel > 1)
            {
                GlobalAchievement.AchievementSuccess((int)EArchievement.AllUpgraded);
                SaveAchievement(0, 0, 0, 0);
            }
            return true;
        }
        return false;
    }

    public static bool UpgradeMinStar()
    {
        Debug.Log ("UpgradeMinStar()");
        Debug.Log ("UpgradeMinStar() B");
        // Same steps and achievement checks as UpgradeX2, applied to the min-star level stored
        // under "MinStar".
        int level = m_minStarLevel;
        int cost = (int)m_prices[level];
        if (m_star >= cost)
        {
            Debug.Log ("UpgradeMinStar() C");
            m_star -= cost;
            ++m_minStarLevel;
            PlayerPrefsEx.SetInt("Star", m_star);
            PlayerPrefsEx.SetInt("MinStar", m_minStarLevel);
            PlayerPrefsEx.Save();

            if (m_minStarLevel > 5)
            {
                GlobalAchievement.AchievementSuccess((int)EArchievement.FullyUpgraded);
                SaveAchievement(0, 0, 0, 0);
            }

            if (m_x2Level > 1 && m_flyLevel > 1 && m_fireLevel > 1 && m_invincibleLevel> 1 && m_minStarLevel > 1)
            {
                GlobalAchievement.AchievementSuccess((int)EArchievement.AllUpgraded);
                SaveAchievement(0, 0, 0, 0);
            }
            return true;
        }
        return false;
    }

    public static bool UpgradeMagnet()
    {
        Debug.Log ("UpgradeMagnet()");

        // Uses the same m_prices cost rule as the other upgrades, but no achievement is checked
        // here.
        int level = m_magnetLevel;
        int cost = (int)m_prices[level];
        if (m_star >= cost)
        {
            m_star -= cost;
            ++m_magnetLevel;
            PlayerPrefsEx.SetInt("Star", m_star);
            PlayerPrefsEx.SetInt("MagnetLevel", m_magnetLevel);
            PlayerPrefsEx.Save();
            return true;
        }
        return false;
    }

    public static bool UpgradeSandwatch()
    {
        Debug.Log ("UpgradeSandwatch()");

        // Uses the same m_prices cost rule as the other upgrades, but no achievement is checked
        // here.
        int level = m_sandwatchLevel;
        int cost = (int)m_prices[level];
        if (m_star >= cost)
        {
            m_star -= cost;
            ++m_sandwatchLevel;
            PlayerPrefsEx.SetInt("Star", m_star);
            PlayerPrefsEx.SetInt("SandwatchLevel", m_sandwatchLevel);
            PlayerPrefsEx.Save();
            return true;
        }
        return false;
    }

    public static bool BuyGlasses()
    {
        // Paid in stars only. A short balance returns false and changes nothing.
        int cost = m_priceGlasses;
        if (m_star >= cost)
        {
            m_star -= cost;
            ++m_itemGlasses;
            PlayerPrefsEx.SetInt("Star", m_star);
            PlayerPrefsEx.SetInt("ItemGlasses", m_itemGlasses);
            PlayerPrefsEx.Save();
            return true;
        }
        return false;
    }

    public static bool BuyHelmet()
    {
        int cost = m_priceHelmet;
        if (m_star >= cost)
        {
            m_star -= cost;
            ++m_itemHelmet;
            PlayerPrefsEx.SetInt("Star", m_star);
            PlayerPrefsEx.SetInt("ItemHelmet", m_itemHelmet);
            PlayerPrefsEx.Save();
            return true;
        }
        return false;
    }

    public static bool BuyMask()
    {
        int cost = m_priceMask;
        if (m_star >= cost)
        {
            m_star -= cost;
            ++m_itemMask;
            PlayerPrefsEx.SetInt("Star", m_star);
            PlayerPrefsEx.SetInt("ItemMask", m_itemMask);
            PlayerPrefsEx.Save();
            return true;
        }
        return false;
    }

    public static bool BuyBox(out int helmet, out int mask, out int glasses, out int star)
    {
        // Costs 2000 stars. Three independent rolls each give one item type its own chance to
        // drop.
        int cost = m_priceBox;
        helmet = 0;
        mask = 0;
        glasses = 0;
        star = 0;
        if (m_star >= cost)
        {
            // The roll is 0 to 999, and only the 700s award helmets, a 10 percent chance. The
            // count is 1 plus the last digit when that digit is under 5: 723 gives 1+3 = 4 helmets
            // and 748 gives 1, so a win yields 1 to 5.
            int rand = Random.Range(0, 1000);
            int category = rand / 100;
            
            if (category == 7)
            {
                helmet = 1;
                rand = rand % 10;
                if (rand < 5)
                {
                    helmet += rand;
                }
            }

            // Shifting Range(1000, 2000) down by 1000 gives the same 0 to 999 spread. Here the
            // 800s award 1 to 5 masks.
            rand = Random.Range(1000, 2000) - 1000;
            category = rand / 100;
            if (category == 8)
            {
                mask = 1;
                rand = rand % 10;
                if (rand < 5)
                {
                    mask += rand;
                }
            }

            // Same spread again, with the 900s awarding 1 to 5 glasses.
            rand = Random.Range(2000, 3000) - 2000;
            category = rand / 100;
            if (category == 9)
            {
                glasses = 1;
                rand = rand % 10;
                if (rand < 5)
                {
                    glasses += rand;
                }
            }

            // Stars are added only when at most three items came out in total. Three integer draws
            // of 200 to 999 sum to between 600 and 2997 stars.
            if (helmet + mask + glasses <= 3)
            {
                rand = Random.Range(200, 1000);
                rand += Random.Range(200, 1000);
                rand += Random.Range(200, 1000);
                star = rand;
            }

            // The cost is taken before the winnings are added, both against the balance checked
            // above.
            m_star -= cost;
            m_itemHelmet += helmet;
            m_itemMask += mask;
            m_itemGlasses += glasses;
            m_star += star;

            PlayerPrefsEx.SetInt("ItemHelmet", m_itemHelmet);
            PlayerPrefsEx.SetInt("ItemMask", m_itemMask);
            PlayerPrefsEx.SetInt("ItemGlasses", m_itemGlasses);
            PlayerPrefsEx.SetInt("Star", m_star);
            PlayerPrefsEx.Save();
            return true;
        }
        return false;
    }

    public static bool OpenGiftBox(out int helmet, out int mask, out int glasses, out int star)
    {
        helmet = 0;
        mask = 0;
        glasses = 0;
        star = 0;
        // There is no cost, and the method always returns true. A roll of 0 to 499 picks the
        // reward: categories 0 to 3 (80 percent) give 50 to 199 stars. Category 4 (20 percent)
        // gives one item, split evenly between helmet, mask and glasses by a second roll of 0 to
        // 299.
        int rand = Random.Range(0, 500);
        int category = rand / 100;

        if (category < 4)
        {
            star = Random.Range(50, 200);
        }
        else if (category == 4)
        {
            rand = Random.Range(0, 300);
            category = rand / 100;
            if (category == 0)
            {
                helmet = 1;
            }
            else if (category == 1)
            {
                mask = 1;
            }
            else
            {
                glasses = 1;
            }
        }

        m_itemHelmet += helmet;
        m_itemMask += mask;
        m_itemGlasses += glasses;
        m_star += star;

        PlayerPrefsEx.SetInt("ItemHelmet", m_itemHelmet);
        PlayerPrefsEx.SetInt("ItemMask", m_itemMask);
        PlayerPrefsEx.SetInt("ItemGlasses", m_itemGlasses);
        PlayerPrefsEx.SetInt("Star", m_star);
        PlayerPrefsEx.Save();

        return true;
    }

    public static bool BuyDino()
    {
        // Selects character 0 free of charge. GlobalData.m_player must be set, since SetMainPlayer
        // is called on it.
        m_currnetChar = 0;
        PlayerPrefsEx.SetInt("CurrentChar", m_currnetChar);
        PlayerPrefsEx.Save();
        GlobalData.m_player.SetMainPlayer();

        return true;
    }

    public static bool BuyChar(int index, int bit, int cost)
    {
        // bit is this character's flag in m_unlockChar. If it is already set, the character is
        // only selected and nothing is charged. Example: mask 1 and bit 2 give 0, so bit 2 is
        // bought and the mask becomes 3.
        if ((m_unlockChar & bit) > 0)
        {
            m_currnetChar = index;
            PlayerPrefsEx.SetInt("CurrentChar", m_currnetChar);
            PlayerPrefsEx.Save();
            GlobalData.m_player.SetMainPlayer();
            return true;
        }

        // The price comes from the caller, not from m_charPrices.
        int price = cost;
        if (m_star >= price)
        {
            m_star -= price;
            m_unlockChar |= bit;
            m_currnetChar = index;
            PlayerPrefsEx.SetInt("Star", m_star);
            PlayerPrefsEx.SetInt("UnlockChar", m_unlockChar);
            PlayerPrefsEx.SetInt("CurrentChar", m_currnetChar);
            PlayerPrefsEx.Save();

            m_currnetChar = index;
            GlobalData.m_player.SetMainPlayer();
            return true;
        }
        return false;
    }

    public static bool BuyStar(int star)
    {
        string key = string.Empty;
        // Stars are added for any amount. The purchase counter key is picked by matching one of
        // the three pack sizes.
        if (star == 10000)
        {
            key = "star10k";
        }
        else if (star == 50000)
        {
            key = "star50k";
        }
        else if (star == 100000)
        {
            key = "star100k";
        }
        
        m_star += star;
        PlayerPrefsEx.SetInt("Star", m_star);

        int cntBuy = PlayerPrefsEx.GetInt(key, 0);
        cntBuy++;
        PlayerPrefsEx.SetInt(key, cntBuy);

        PlayerPrefsEx.Save();
        return true;
    }

    public static bool BuyEgg(int egg)
    {

        // Adds eggs with no balance check or price.
        m_egg += egg;
        PlayerPrefsEx.SetInt("Egg", m_egg);
        PlayerPrefsEx.Save();
        return true;
    }

    public static bool BuyExtraLife()
    {
        int cost = m_priceExtraLife;
        if (m_star >= cost)
        {
            m_star -= cost;
            m_itemExtraLife++;
            PlayerPrefsEx.SetInt("Star", m_star);
            PlayerPrefsEx.SetInt("ItemExtraLife", m_itemExtraLife);
            PlayerPrefsEx.Save();
            return true;
        }
        return false;
    }

    public static bool BuyWarp()
    {
        int cost = m_priceWarp;
        // Warps are bought with eggs, not stars.
        if (m_egg >= cost)
        {
            m_egg -= cost;
            m_itemWarp++;
            PlayerPrefsEx.SetInt("Egg", m_egg);
            PlayerPrefsEx.SetInt("ItemWarp", m_itemWarp);
            PlayerPrefsEx.Save();
            return true;
        }
        return false;
    }

    public static bool BuyHead500()
    {
        int cost = m_priceHead500;
        if (m_star >= cost)
        {
            m_star -= cost;
            m_itemHead500++;
            PlayerPrefsEx.SetInt("Star", m_star);
            PlayerPrefsEx.SetInt("ItemHead500", m_itemHead500);
            PlayerPrefsEx.Save();
            return true;
        }
        return false;
    }

    public static bool BuyHead1000()
    {
        int cost = m_priceHead1000;
        if (m_star >= cost)
        {
            m_star -= cost;
            m_itemHead1000++;
            PlayerPrefsEx.SetInt("Star", m_star);
            PlayerPrefsEx.SetInt("ItemHead1000", m_itemHead1000);
            PlayerPrefsEx.Save();
            return true;
        }
        return false;
    }

    public static bool UseExtraLife()
    {
        // Item counts never go below 0: at 0 the use is refused and false is returned.
        if (m_itemExtraLife > 0)
        {
            --m_itemExtraLife;
            PlayerPrefsEx.SetInt("ItemExtraLife", m_itemExtraLife);
            PlayerPrefsEx.Save();
            return true;
        }
        return false;
    }

    public static bool UseWarp()
    {
        // Same rule as UseExtraLife: at 0 nothing is used and false is returned.
        if (m_itemWarp > 0)
        {
            --m_itemWarp;
            PlayerPrefsEx.SetInt("ItemWarp", m_itemWarp);
            PlayerPrefsEx.Save();
            return true;
        }
        return false;
    }

    public static bool UseHead500()
    {
        if (m_itemHead500 > 0)
        {
            --m_itemHead500;
            PlayerPrefsEx.SetInt("ItemHead500", m_itemHead500);
            PlayerPrefsEx.Save();
            return true;
        }
        return false;
    }

    public static bool UseHead1000()
    {
        if (m_itemHead1000 > 0)
        {
            --m_itemHead1000;
            PlayerPrefsEx.SetInt("ItemHead1000", m_itemHead1000);
            PlayerPrefsEx.Save();
            return true;
        }
        return false;
    }

    public static void SNSBonus()
    {

    }

    public static void UnlockLevels()
    {
        // Persists 4 under the same "UnockLevel" key that Initialize reads.
        m_unlockLevel = 4;
        PlayerPrefsEx.SetInt("UnockLevel", m_unlockLevel);
        PlayerPrefsEx.Save();

    }

    public static void VideoAdReward(int star)
    {
        Debug.Log("VideoAdReward() " + star);
        m_star += star;
        PlayerPrefsEx.SetInt("Star", m_star);
        PlayerPrefsEx.Save();
        // Needs GlobalData.m_player and its UI manager so that the shown star count refreshes.
        GlobalData.m_player.m_uiManager.UpdateStar();
    }	

    // id : "star10k", "star50k", "star100k", "facebook post"
    public static void IncreaseConsumeInfo(string id, int number)
    {
        // The "consume_" prefix keeps these counters apart from the plain "star10k"-style keys
        // BuyStar writes.
        id = "consume_" + id;
        int cntBuy = PlayerPrefsEx.GetInt(id, 0);
        cntBuy += number;
        // Clamping with the value as its own maximum only raises negatives to 0: -2 becomes 0 and
        // 7 stays 7. This method does not call Save itself.
        cntBuy = Mathf.Clamp(cntBuy, 0, cntBuy);
        PlayerPrefsEx.SetInt(id, cntBuy);
    }	

    public static int GetCounsumeInfo(string id)
    {
        id = "consume_" + id;
        int cntBuy = PlayerPrefsEx.GetInt(id, 0);
        return cntBuy;
    }

    public static void TutorialOff()
    {
        // Only the first call while the tutorial is on grants ClearTutorial and stores 0.
        if (m_tutorialON == 1)
        {
            GlobalAchievement.AchievementSuccess((int)EArchievement.ClearTutorial);
            m_tutorialON = 0;
            PlayerPrefsEx.SetInt("Tutorial", m_tutorialON);
            PlayerPrefsEx.Save();
        }
    }

    public static bool IsAppRequestAvailable(string id)
    {
        string key = "fb"+id;
        int prevDay = PlayerPrefsEx.GetInt(key, 0);
        System.DateTime dtNow = System.DateTime.Now;
        // Builds a day stamp of Year*1000 + DayOfYear in local time, so day 45 of year Y is
        // Y*1000+45. DayOfYear stays under 1000, so a later year always compares greater. A
        // request is therefore available once per calendar day after SetAppRequestData.
        int nowDay = dtNow.Year * 1000 + dtNow.DayOfYear;
        if (nowDay > prevDay)
        {
            return true;
        }
        return false;
    }

    public static void SetAppRequestData(string id)
    {
        string key = "fb" + id;
        System.DateTime dtNow = System.DateTime.Now;
        // Records today's stamp under the same "fb" key. Save is not called here.
        int nowDay = dtNow.Year * 1000 + dtNow.DayOfYear;
        PlayerPrefsEx.SetInt(key, nowDay);
    }

    public static void AddStar(int count)
    {
        m_star += count;
        PlayerPrefsEx.SetInt("Star", m_star);
        PlayerPrefsEx.Save();
    }

    public static void FreeStarFacebook(int count)
    {
        // Re-read from storage so the bit test sees the stored flags. Bit 1 makes the Facebook
        // reward one-time.
        m_postSNS = PlayerPrefsEx.GetInt("PostSNS", 0);
        if ((m_postSNS & 1) == 0)
        {
            m_star += count;
            PlayerPrefsEx.SetInt("Star", m_star);
            m_postSNS |= 1;
            PlayerPrefsEx.SetInt("PostSNS", m_postSNS);
            PlayerPrefsEx.Save();
        }
    }

    public static void FreeStarTwitter(int count)
    {
        // Bit 2 makes the Twitter reward one-time, independent of the Facebook bit.
        m_postSNS = PlayerPrefsEx.GetInt("PostSNS", 0);
        if ((m_postSNS & 2) == 0)
        {
            m_star += count;
            PlayerPrefsEx.SetInt("Star", m_star);
            m_postSNS |= 2;
            PlayerPrefsEx.SetInt("PostSNS", m_postSNS);
            PlayerPrefsEx.Save();
        }
    }

    public static bool CanRebirth()
    {
        // GlobalData.m_rebirthCount must be 0 to 2. A count of 3 indexes past the three costs and
        // throws.
        int cost = m_rebirthEgg[GlobalData.m_rebirthCount];
        if (m_egg >= cost)
        {
            return true;
        }
        return false;
    }

    public static bool Rebirth()
    {
        if (CanRebirth() == true)
        {
            m_egg -= m_rebirthEgg[GlobalData.m_rebirthCount];
            PlayerPrefsEx.SetInt("Egg", m_egg);
            PlayerPrefsEx.Save();
            // The count rises after paying, so the next rebirth costs the next entry: 5, then 15,
            // then 25 eggs.
            GlobalData.m_rebirthCount++;
            return true;
        }
        return false;
    }
}
