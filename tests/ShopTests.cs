/*
 * Drives the shop from the main menu with scripted clicks, then checks balances in GlobalStorage,
 * the labels that show them, saved prefs and achievements. OpenShop starts the scene and sets the
 * star and egg balances before the shop opens, so the shop shows them. OpenShopAt keeps the
 * balances and any other storage a test set after StartGame. A refused purchase ends in
 * AssertNotEnoughStarsThenStarsTab, and both box screens end in RollBoxAndCheckRewards, which
 * checks rewards already put in storage when the box opened.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shop of the Game scene's main menu: tabs, upgrades, items, boxes, costumes and the cash shop.</summary>
public class ShopTests : GameTest
{
	static string SpriteName(string name) { return Find(name).GetComponent<UISprite>().spriteName; }

	static readonly string[] Models = { "playerDino", "playerFox", "playerPanda", "playerMoose", "playerDino1",
		"playerDino2", "playerDino3", "playerDino4", "playerDino5", "playerDino6" };
	/// <summary>
	/// Joins the names of the active character models; each test expects exactly one, such as
	/// "playerFox".
	/// </summary>
	static string Model() { return string.Join(",", Models.Where(n => Find(n).active)); }

	/// <summary>The main menu with these balances, then the shop opened from it.</summary>
	void OpenShop(int star, int egg, string tab = null)
	{
		StartGame();
		// The balances are written after StartGame so that the scene's loaded values do not
		// replace them.
		GlobalStorage.m_star = star;
		GlobalStorage.m_egg = egg;
		Play("click buttonOpenShopMenu", "frames 1");
		if (tab != null) Play("click " + tab, "frames 1");
	}

	/// <summary>The shop opened from the main menu at that tab, with the balances as they are.</summary>
	void OpenShopAt(string tab)
	{
		Play("click buttonOpenShopMenu", "frames 1", "click " + tab, "frames 1");
	}

	void AssertNotEnoughStarsThenStarsTab()
	{
		Assert.True(Find("screenNotification").active);
		Assert.StartsWith("Not Enough Stars!", Text("screenLabel"));
		// The notice closes within 62 frames and the stars tab opens in its place.
		Play("frames 62");
		Assert.False(Find("screenNotification").active);
		Assert.True(Find("panelStars").active);
	}

	// ---- tabs ----

	[Fact]
	public void TabsShowTheirPanelsTheCostumeCharacterAndTheBalances()
	{
		OpenShop(1234, 56);
		Assert.Equal("@ 1234", Text("star"));
		Assert.Equal("% 56", Text("egg"));
		Assert.True(Find("panelPowerups").active);
		// A culling mask of 0 hides the 3D scene on the flat tabs. The costumes tab turns it on to
		// show the model and hides shopBackground instead.
		Assert.Equal(0, Camera.main.cullingMask);

		Play("click animItem", "frames 1");
		Assert.True(Find("panelItems").active);
		Assert.False(Find("panelPowerups").active);

		Play("click animCostume", "frames 1");
		Assert.True(Find("panelCostumes").active);
		Assert.False(Find("panelItems").active);
		Assert.False(Find("shopBackground").active);
		Assert.NotEqual(0, Camera.main.cullingMask);
		Assert.Equal("playerDino", Model());
		Assert.Equal("Dino", Text("charName"));

		Play("click animStar", "frames 1");
		Assert.True(Find("panelStars").active);
		Assert.False(Find("panelCostumes").active);
		Assert.True(Find("shopBackground").active);
		Assert.Equal(0, Camera.main.cullingMask);
	}

	// ---- upgrades ----

	[Fact]
	public void UpgradeChargesByLevelAndHidesTheButtonAtTheMaximumWithAchievement12()
	{
		// The balance is exactly the five level prices, 500, 1200, 3000, 7500 and 12000, which
		// total 24200. After the first 500 it shows 23700, and at level 6 it reaches 0.
		OpenShop(500 + 1200 + 3000 + 7500 + 12000, 0);
		Assert.Equal("500", Text("priceX2"));
		Assert.Equal("shop2_bar_empty", SpriteName("levelX2"));

		Play("click buttonX2", "frames 1");
		Assert.Equal(2, GlobalStorage.m_x2Level);
		Assert.Equal("@ 23700", Text("star"));
		Assert.Equal("1200", Text("priceX2"));
		Assert.Equal("shop_bar_1", SpriteName("levelX2"));
		Assert.False(GlobalAchievement.IsArchieved(12));

		// At level 6 the button hides and the price label is empty. Achievement 12 pays its eggs,
		// the only eggs in this test, and is saved as A12.
		Play("click buttonX2", "click buttonX2", "click buttonX2", "click buttonX2", "frames 1");
		Assert.Equal(6, GlobalStorage.m_x2Level);
		Assert.Equal(0, GlobalStorage.m_star);
		Assert.Equal("shop_bar_5", SpriteName("levelX2"));
		Assert.False(Find("buttonX2").active);
		Assert.Equal("", Text("priceX2"));
		Assert.True(GlobalAchievement.IsArchieved(12));
		Assert.Equal(GlobalAchievement.m_AchivementEgg[12], GlobalStorage.m_egg);
		Assert.Equal(6, PlayerPrefsEx.GetInt("X2Level", 0));
		Assert.Equal(1, PlayerPrefsEx.GetInt("A12", 0));
	}

	[Fact]
	public void UpgradingTheLastOfTheFiveActionsEarnsAchievement11()
	{
		OpenShop(1200 + 1200, 0);
		// The other four actions sit at level 2, so the minStar upgrade completes the five; the
		// magnet alone does not.
		GlobalStorage.m_x2Level = GlobalStorage.m_flyLevel = GlobalStorage.m_fireLevel = GlobalStorage.m_invincibleLevel = 2;
		Play("click buttonMagnet", "frames 1");
		Assert.False(GlobalAchievement.IsArchieved(11));
		Play("click buttonMinStar", "frames 1");
		Assert.Equal(2, GlobalStorage.m_minStarLevel);
		Assert.True(GlobalAchievement.IsArchieved(11));
		Assert.Equal(GlobalAchievement.m_AchivementEgg[11], GlobalStorage.m_egg);
		Assert.Equal(1, PlayerPrefsEx.GetInt("A11", 0));
		// A later upgrade pays it no second time.
		Play("click buttonX2", "frames 1");
		// x2 rising to 3 shows that this upgrade did go through.
		Assert.Equal(3, GlobalStorage.m_x2Level);
		Assert.Equal(GlobalAchievement.m_AchivementEgg[11], GlobalStorage.m_egg);
	}

	[Fact]
	public void UpgradeWithoutEnoughStarsSaysSoAndOpensTheStarsTab()
	{
		// 499 is one short of the 500 first-level price, so both the level and the balance stay as
		// they are.
		OpenShop(499, 0);
		Play("click buttonFly", "frames 1");
		Assert.Equal(1, GlobalStorage.m_flyLevel);
		Assert.Equal(499, GlobalStorage.m_star);
		AssertNotEnoughStarsThenStarsTab();
	}

	// ---- items ----

	[Fact]
	public void ItemsAreBoughtWithStarsAndTheWarpWithEggs()
	{
		// The stars equal the six star prices summed and the eggs equal the warp's 30. Buying all
		// seven therefore leaves both balances at 0 and each count at 1.
		OpenShop(300 + 300 + 300 + 300 + 500 + 1000, 30, "animItem");
		Assert.Equal("You got: 0", Text("labelCountWarp"));
		Play("click buttonGlasses", "click buttonHelmet", "click buttonMask", "click buttonHead500",
			"click buttonHead1000", "click buttonExtraLife", "click buttonWarp", "frames 1");
		foreach (string label in new[] { "labelCountGlasses", "labelCountHelmet", "labelCountMask", "labelCountHeadStart500",
			"labelCountHeadStart1000", "labelCountExtraLife", "labelCountWarp" })
			Assert.Equal("You got: 1", Text(label));
		Assert.Equal("@ 0", Text("star"));
		Assert.Equal("% 0", Text("egg"));
		Assert.Equal(1, PlayerPrefsEx.GetInt("ItemWarp", 0));
		Assert.Equal(1, PlayerPrefsEx.GetInt("ItemExtraLife", 0));
	}

	[Theory]
	[InlineData("buttonHelmet", 299, 1000)]
	[InlineData("buttonWarp", 100000, 29)]
	public void AnItemBeyondItsCurrencySaysNotEnough(string button, int star, int egg)
	{
		// Each case is one short in the item's own currency and well supplied in the other: 299
		// stars for the helmet, 29 eggs for the warp. The same notice and stars tab follow either
		// way.
		OpenShop(star, egg, "animItem");
		Play("click " + button, "frames 1");
		Assert.Equal(star, GlobalStorage.m_star);
		Assert.Equal(egg, GlobalStorage.m_egg);
		Assert.Equal(0, GlobalStorage.m_itemHelmet + GlobalStorage.m_itemWarp);
		AssertNotEnoughStarsThenStarsTab();
	}

	// ---- mystery box and gift box ----

	/// <summary>GO: numbers roll for 3 s, then the rewards show, and the screen closes 3 s later.</summary>
	void RollBoxAndCheckRewards()
	{
		Play("click boxGo", "frames 30");
		Assert.False(Find("boxGo").active);
		Assert.NotEqual("x ?", Text("labelstar"));
		// At 95 frames, past the 3 s roll, each label shows the storage total.
		Play("frames 65");
		Assert.Equal("x " + GlobalStorage.m_itemHelmet, Text("labelhelmet"));
		Assert.Equal("x " + GlobalStorage.m_itemMask, Text("labelmask"));
		Assert.Equal("x " + GlobalStorage.m_itemGlasses, Text("labelglasses"));
		Assert.Equal("x " + GlobalStorage.m_star, Text("labelstar"));
		// At 175 frames the screen is still open; by 185 it has closed.
		Play("frames 80");
		Assert.True(Find("screenMysteryBox").active);
		Play("frames 10");
		Assert.False(Find("screenMysteryBox").active);
	}

	[Fact]
	public void MysteryBoxRollsThenShowsItsRewardsAndCloses()
	{
		OpenShop(2000, 0, "animItem");
		// 2000 is the box price. The rewards are already in storage right after the click, while
		// the star label still shows "x ?".
		Play("click buttonBox", "frames 1");
		Assert.True(Find("screenMysteryBox").active);
		Assert.Equal("MYSTERY BOX", Text("labelTitle"));
		Assert.Equal("x ?", Text("labelstar"));
		Assert.True(GlobalStorage.m_itemHelmet + GlobalStorage.m_itemMask + GlobalStorage.m_itemGlasses + GlobalStorage.m_star > 0);
		RollBoxAndCheckRewards();
		Assert.Equal("@ " + GlobalStorage.m_star, Text("star"));
		Assert.Equal("You got: " + GlobalStorage.m_itemHelmet, Text("labelCountHelmet"));
	}

	[Fact]
	public void MysteryBoxWithoutEnoughStarsStaysShut()
	{
		// 1999 is one short of the 2000 price.
		OpenShop(1999, 0, "animItem");
		Play("click buttonBox", "frames 1");
		Assert.False(Find("screenMysteryBox").active);
		Assert.Equal(1999, GlobalStorage.m_star);
		AssertNotEnoughStarsThenStarsTab();
	}

	[Fact]
	public void AReceivedGiftOpensTheGiftBox()
	{
		StartGame();
		// The internet and login flags are set so that the gift request goes through. The gift
		// gives exactly one kind of reward.
		GlobalData.m_internetConnection = true;
		GlobalSNS.m_isFBLoggedIn = true;
		Play("send UIManager FacebookGiftBox", "frames 1");
		Assert.True(Find("screenMysteryBox").active);
		Assert.Equal("GIFT BOX", Text("labelTitle"));
		Assert.Equal(1, GlobalStorage.m_itemHelmet + GlobalStorage.m_itemMask + GlobalStorage.m_itemGlasses + (GlobalStorage.m_star > 0 ? 1 : 0));
		RollBoxAndCheckRewards();
		Assert.Equal("@ " + GlobalStorage.m_star, Text("mainmenu_star"));
	}

	// ---- costumes ----

	[Fact]
	public void CostumeBoughtWithStarsIsSelectedSavedAndWornAfterTheShop()
	{
		OpenShop(30000, 0, "animCostume");
		// Centring the fox shows its price, class and model before any purchase.
		Play("center char_fox", "frames 1");
		Assert.Equal("Dodge Fox", Text("charName"));
		Assert.Equal("30000", Text("charPrice"));
		Assert.Equal("Class C", Text("charClass"));
		Assert.True(Find("charBuy").active);
		Assert.Equal("playerFox", Model());

		// 30000 stars buy the fox exactly. It is then unlocked, worn and saved under UnlockChar
		// and CurrentChar.
		Play("click charBuy", "frames 1");
		Assert.Equal(0, GlobalStorage.m_star);
		Assert.Equal("@ 0", Text("star"));
		Assert.True(Find("charSelected").active);
		Assert.False(Find("charBuy").active);
		Assert.Equal(1, PlayerPrefsEx.GetInt("UnlockChar", 0));
		Assert.Equal(1, PlayerPrefsEx.GetInt("CurrentChar", 0));

		// Browsing to the panda before closing does not change what is worn: the fox is kept.
		Play("center char_panda", "frames 1", "click buttonCloseShopMenu", "frames 1");
		Assert.True(Find("mainmenu").active);
		Assert.Equal("playerFox", Model());
	}

	[Fact]
	public void AnOwnedCostumeIsSelectedFreeAndOneNotAffordedSaysNotEnough()
	{
		StartGame();
		// The owned fox is set before the shop opens, which is why OpenShopAt, which keeps
		// storage, is used.
		GlobalStorage.m_unlockChar = 1;
		OpenShopAt("animCostume");
		Play("center char_fox", "frames 1");
		Assert.True(Find("charSelect").active);
		Play("click charSelect", "frames 1");
		Assert.Equal(1, GlobalStorage.m_currnetChar);
		Assert.Equal(1, PlayerPrefsEx.GetInt("CurrentChar", 0));
		Assert.True(Find("charSelected").active);

		// Buying the panda with no stars leaves m_unlockChar as it was.
		Play("center char_panda", "frames 1", "click charBuy", "frames 1");
		Assert.Equal(1, GlobalStorage.m_unlockChar);
		AssertNotEnoughStarsThenStarsTab();
	}

	[Theory]
	[InlineData("char_dino1", 0, "Class B", true)]
	[InlineData("char_dino1", 4, "Class B", false)]
	[InlineData("char_dino4", 7, "Class A", true)]
	[InlineData("char_dino4", 16, "Class A", false)]
	public void ClassBNeedsAClassCCostumeAndClassAAClassB(string costume, int owned, string cls, bool locked)
	{
		StartGame();
		// owned is written into m_unlockChar as it stands. In locked cases, the lock shows and a
		// buy click leaves the stars at 200000 and m_currnetChar at 0. In open cases, the buy
		// charges m_charPrices at index 4 or 7 and selects that index.
		GlobalStorage.m_unlockChar = owned;
		GlobalStorage.m_star = 200000;
		OpenShopAt("animCostume");
		Play("center " + costume, "frames 1");
		Assert.Equal(cls, Text("charClass"));
		Assert.Equal(locked, Find("charLock").active);
		Assert.Equal(locked, Find("charToUnlock").active);
		Play("click charBuy", "frames 1");
		Assert.Equal(locked ? 200000 : 200000 - (int)GlobalStorage.m_charPrices[costume == "char_dino1" ? 4 : 7], GlobalStorage.m_star);
		Assert.Equal(locked ? 0 : costume == "char_dino1" ? 4 : 7, GlobalStorage.m_currnetChar);
	}

	[Theory]
	[InlineData(3, 30000)]
	[InlineData(4, 15000)]
	public void CostumeCostsTheFriendPriceOnlyWithEnoughFriendsRanked(int ranked, int paid)
	{
		StartGame();
		GlobalStorage.m_star = 30000;
		// Each added user counts as a ranked friend. With 3, the moose costs its full 30000; with
		// 4, it costs the 15000 friend price. The label reads "3+Friends" in both cases.
		for (int i = 0; i < ranked; i++) GlobalSNS.AddUser(i + 1, "friend" + i, "Friend " + i, "100");
		OpenShopAt("animCostume");
		Play("center char_moose", "frames 1");
		Assert.Equal("15000", Text("charDiscountPrice"));
		Assert.Equal("3+Friends", Text("charDiscountCondition"));
		Play("click charBuy", "frames 1");
		Assert.Equal(30000 - paid, GlobalStorage.m_star);
		Assert.Equal(3, GlobalStorage.m_currnetChar);
	}

	// ---- cash shop ----

	[Fact]
	public void CashShopPaysOnlyAPaidPurchaseAfterBillingStarts()
	{
		OpenShop(0, 0, "animStar");
		// Before InitStoreKit, payments are refused and no purchase screen shows.
		Play("click buttonPopUp099", "frames 1");
		Assert.True(Find("screenNotification").active);
		Assert.StartsWith("You can't make payments!", Text("screenLabel"));
		Assert.False(Find("screenPurchaseInProgress").active);
		Play("frames 62");

		// InitStoreKit makes in-app purchases available and logs the inventory query.
		Play("send UIManager InitStoreKit", "frames 2");
		Assert.True(GlobalStorage.m_IAPAvailable);
		Assert.Contains("queryInventorySucceededEvent", Debug.Lines);

		// An unpaid purchase shows the progress screen for one frame, then fails without adding
		// stars; 62 frames later the stars tab is back.
		Play("click buttonPopUp099");
		Assert.True(Find("screenPurchaseInProgress").active);
		Play("frames 1");
		Assert.False(Find("screenPurchaseInProgress").active);
		Assert.True(Find("screenNotification").active);
		Assert.StartsWith("Purchase Failed!", Text("screenLabel"));
		Assert.Equal(0, GlobalStorage.m_star);
		Play("frames 62");
		Assert.True(Find("panelStars").active);

		// Once the next purchase is marked paid, the same click adds 10000 stars and saves them
		// under Star. It also sets star10k to 1 and leaves star_10k's consume info at 0.
		GoogleIAB.MarkNextPurchasePaidForTest();
		Play("click buttonPopUp099", "frames 2");
		Assert.False(Find("screenPurchaseInProgress").active);
		Assert.Equal(10000, GlobalStorage.m_star);
		Assert.Equal("@ 10000", Text("star"));
		Assert.Equal(10000, PlayerPrefsEx.GetInt("Star", 0));
		Assert.Equal(1, PlayerPrefsEx.GetInt("star10k", 0));
		Assert.Equal(0, GlobalStorage.GetCounsumeInfo("star_10k"));
	}

	[Theory]
	[InlineData("buttonPopUp299", 50000, 0, "star50k")]
	[InlineData("buttonPopUp499", 100000, 0, "star100k")]
	[InlineData("buttonPopUpEgg099", 0, 100, null)]
	[InlineData("buttonPopUpEgg299", 0, 500, null)]
	[InlineData("buttonPopUpEgg499", 0, 1000, null)]
	public void EachPaidPackAddsItsAmount(string button, int star, int egg, string countKey)
	{
		// Each pack adds only its own currency. Egg packs have no count key, so that check is
		// skipped for them.
		OpenShop(0, 0, "animStar");
		Play("send UIManager InitStoreKit", "frames 2");
		GoogleIAB.MarkNextPurchasePaidForTest();
		Play("click " + button, "frames 2");
		Assert.Equal(star, GlobalStorage.m_star);
		Assert.Equal(egg, GlobalStorage.m_egg);
		Assert.Equal("% " + egg, Text("egg"));
		Assert.Equal(egg, PlayerPrefsEx.GetInt("Egg", 0));
		if (countKey != null) Assert.Equal(1, PlayerPrefsEx.GetInt(countKey, 0));
	}
}
