/*
 * Runs the in-game shop screen with four tabs: upgrades, items, costumes, and star/egg packs. The
 * OpenPanel methods switch each tab's panel, background, player camera and tab animation, and
 * record the active tab in m_shopType. Update, the refresh methods and OpenPreviousPanel read
 * m_shopType to decide what to show. Every PopUp handler calls BuyItem, which sends in-game
 * purchases to GlobalStorage and real-money packs to BuyCashItem and Google in-app billing. A
 * failed purchase shows a timed notification that closes itself and reopens the previous tab. A
 * bought box gets a reveal screen, animated from Update once StartBox runs, and the costume tab
 * follows whichever character UICenterOnChild has centred.
 */
using UnityEngine;

public class UIShop : MonoBehaviour {
	/// <summary>
	/// Tab kinds stored in m_shopType; several methods return early unless the matching tab is
	/// active, so the value must be set before they are called.
	/// </summary>
	enum EShop {
		E_UPGRADE = 0,
		E_ITEM,
		E_COSTUME,
		E_STAR,
	}

	public GameObject panelPowerups;
	public GameObject panelItems;
	public GameObject panelCostumes;
	public GameObject panelCostumeGrid;
	public GameObject panelStars;
	public GameObject labelStarCount;
	public GameObject screenPurchaseInProgress;
	public GameObject screenMysteryBox;
	public UIImageButton boxGo;
	public UILabel m_star;
	public UILabel m_egg;

	/// <summary>
	/// Per-item name, label, price and description lists; nothing in this class reads them.
	/// </summary>
	public string[] itemName;
	public UILabel[] itemLabel;
	public UILabel[] itemPrice;
	public string[] itemDesc;

	public UILabel priceX2;
	public UILabel priceFly;
	public UILabel priceFire;
	public UILabel priceInvincible;
	public UILabel priceGlasses;
	public UILabel priceHelmet;
	public UILabel priceMask;
	public UILabel priceMin;
	public UILabel priceMagnet;
	public UILabel priceSandwatch;
	public UILabel priceBox;
	public UILabel priceHead500;
	public UILabel priceHead1000;
	public UILabel priceExtraLife;

	public UISprite levelX2;
	public UISprite levelFireball;
	public UISprite levelInvincible;
	public UISprite levelFly;
	public UISprite levelMinStar;
	public UISprite levelMagnet;
	public UISprite levelSandwatch;

	public UILabel labelCountGlasses;
	public UILabel labelCountHelmet;
	public UILabel labelCountMask;
	public UILabel labelCountHeadStart500;
	public UILabel labelCountHeadStart1000;
	public UILabel labelCountExtraLife;
	public UILabel labelCountWarp;

	public UIImageButton buttonX2;
	public UIImageButton buttonFireball;
	public UIImageButton buttonInvincible;
	public UIImageButton buttonFly;
	public UIImageButton buttonMinStar;
	public UIImageButton buttonMagnet;
	public UIImageButton buttonSandwatch;
	public UIImageButton buttonBox;
	public UIImageButton buttonGlasses;
	public UIImageButton buttonHelmet;
	public UIImageButton buttonMask;

	public UILabel labelTitle;
	public UILabel labelhelmet;
	public UILabel labelmask;
	public UILabel labelglasses;
	public UILabel labelstar;

	public GameObject m_buttonFB;
	public GameObject m_buttonTW;
	public UILabel m_lableFB;
	public UILabel m_lableTW;
	public GameObject m_screenNotification;
	public UILabel m_screenLabel;
	
	public GameObject m_background;

	/// <summary>
	/// Last item passed to BuyItem; the switches there read it in place of the argument.
	/// </summary>
	EItems selectedItem;
	Vector3 m_downPosition;
	/// <summary>
	/// Box contents filled through out parameters by GlobalStorage.BuyBox or
	/// GlobalStorage.OpenGiftBox, shown when the reveal stops, and reset to zero by
	/// CloseMysteryBox.
	/// </summary>
	int box_helmet = 0;
	int box_mask = 0;
	int box_glasses = 0;
	int box_star = 0;
	/// <summary>
	/// True from StartBox until the reveal stops; while true, Update shuffles the reveal labels.
	/// </summary>
	bool isBoxStart = false;
	/// <summary>
	/// Time.time at StartBox; the reveal stops 3 seconds later.
	/// </summary>
	float openTime = 0;
	/// <summary>
	/// Time.time of the last label shuffle, used to space shuffles at least 0.2 seconds apart.
	/// </summary>
	float prevTime = 0;

	public UICenterOnChild m_center;
	public UIImageButton m_charBuy;
	public UIImageButton m_charSelect;
	public UIImageButton m_charSelected;
	public UILabel m_charName;
	public UILabel m_charDesc;
	public UILabel m_charPrice;
	public UILabel m_charDiscountPrice;
	public UILabel m_charDiscountCondition;
	public UILabel m_charOR;
	public UISprite m_charStar;
	public Transform[] m_charImages;

	/// <summary>
	/// Costume data arrays indexed by the character index 0–9 that UpdateChar derives, so each
	/// needs an entry for every index that can be reached. A discount value of 0 means no discount.
	/// </summary>
	public string[] m_charNameList;
	public string[] m_charDescList;
	public int[] m_charPriceList;
	public int[] m_charDiscountList;
	public int[] m_charDiscountConditionList;

	public GameObject m_animPowerup;
	public GameObject m_animItem;
	public GameObject m_animCostume;
	public GameObject m_animStar;

	public UILabel m_charClass;
	public UISprite m_charLock;
	public UILabel m_charToUnlock;

	/// <summary>
	/// Name of the last centred costume object; UpdateChar only redraws when the centred name
	/// differs, and setting this to empty forces a redraw.
	/// </summary>
	string m_currentChar = string.Empty;
	int m_currentCharIndex;

	bool m_inShop;
	EShop m_shopType;

	void Start()
	{
	}
	
	/// <summary>
	/// Called every frame; it handles costume tracking first, then the box reveal.
	/// </summary>
	void Update () {
		// UICenterOnChild can change the centred character at any time while the user drags, so it
		// is polled each frame instead of through an event.
		if( m_shopType == EShop.E_COSTUME )
		{
			UpdateChar();
		}
		
		if (isBoxStart == false) return;
		
		// After 3 seconds the random values give way to the real box_* counts. isBoxStart is
		// cleared so this branch runs once, and the screen closes 3 seconds later. For example,
		// StartBox at t=10 stops the reveal on the first frame after t=13 and closes it near t=16.
		if (Time.time > openTime + 3) {    // here the box will stop
			labelhelmet.text = "x " + box_helmet.ToString();
			labelmask.text = "x " + box_mask.ToString();
			labelglasses.text = "x " + box_glasses.ToString();
			labelstar.text = "x " + box_star.ToString();
			
			isBoxStart = false;
			
			GlobalData.m_player.m_uiManager.PlaySoundBoxStop();
			
			Invoke( "CloseMysteryBox", 3 );
		}
		else {
			// Throttles shuffles to about five per second; helmet, mask and glasses show 0–9 and
			// stars show 0–2999. These are display values only.
			if( Time.time - prevTime >= 0.2f )
			{
				int rand = Random.Range(0,10);
				labelhelmet.text = "x " + rand.ToString();
				rand = Random.Range(0,10);
				labelmask.text = "x " + rand.ToString();
				rand = Random.Range(0,10);
				labelglasses.text = "x " + rand.ToString();
				rand = Random.Range(0,3000);
				labelstar.text = "x " + rand.ToString();
				prevTime = Time.time;
			}
		}
	}
	
	/// <summary>
	/// Entry point that resets the shop to a known state: overlays closed, upgrades tab shown,
	/// counters and prices refreshed, scroll positions reset. OpenPanelPowerUps must run before
	/// UpdateItemLevel, because UpdateItemLevel returns unless m_shopType is E_UPGRADE.
	/// </summary>
	void OpenShopMenu()
	{
		ClosePurchaseInProgressShop();
		NGUITools.SetActive( m_screenNotification, false );
		
		CloseMysteryBox();
		
		OpenPanelPowerUps();
		
		UpdateStar();
		UpdateItemLevel();
		UpdateItemCount();
		
		priceBox.text = GlobalStorage.m_priceBox.ToString();
		priceGlasses.text = GlobalStorage.m_priceGlasses.ToString();
		priceHelmet.text = GlobalStorage.m_priceHelmet.ToString();
		priceMask.text = GlobalStorage.m_priceMask.ToString();
		priceHead500.text = GlobalStorage.m_priceHead500.ToString();
		priceHead1000.text = GlobalStorage.m_priceHead1000.ToString();
		priceExtraLife.text = GlobalStorage.m_priceExtraLife.ToString();
		
		RepositionPanels();
		
		m_animPowerup.animation.Play();
		m_animItem.animation.Stop();
		m_animCostume.animation.Stop();
		m_animStar.animation.Stop();
		
		// Marks purchases as coming from the shop; BuyItem and CloseNotification change behaviour
		// when the buy type is booster or rebirth.
		GlobalData.m_buyType = BuyType.E_SHOP;
	}

	/// <summary>
	/// Hides every tab panel and the costume class/lock labels. The overlays (purchase-in-progress,
	/// notification, box) are left as they are, which lets OpenNotification and
	/// OpenPurchaseInProgressShop put an overlay over an empty shop.
	/// </summary>
	void ClosePanels()
	{
		NGUITools.SetActive(panelPowerups, false);
		NGUITools.SetActive(panelItems, false);
		NGUITools.SetActive(panelCostumes, false);
		NGUITools.SetActive(panelCostumeGrid, false);
		NGUITools.SetActive(panelStars, false);

		NGUITools.SetActive(m_charClass.gameObject, false);
		NGUITools.SetActive(m_charLock.gameObject, false );
		NGUITools.SetActive(m_charToUnlock.gameObject, false );
	}

	/// <summary>
	/// Each OpenPanel method follows the same order: set m_shopType, set the background, hide all
	/// panels, show its own, toggle the player camera, then play only its tab animation.
	/// </summary>
	void OpenPanelPowerUps()
	{
		m_shopType = EShop.E_UPGRADE;

		NGUITools.SetActive(m_background, true);

		ClosePanels();
		NGUITools.SetActive(panelPowerups, true);
		GlobalData.m_player.EnableCamera( false );

		m_animPowerup.animation.Play();
		m_animItem.animation.Stop();
		m_animCostume.animation.Stop();
		m_animStar.animation.Stop();
	}

	void OpenPanelItems()
	{
		m_shopType = EShop.E_ITEM;
		
		NGUITools.SetActive(m_background, true);
		
		ClosePanels();
		NGUITools.SetActive(panelItems, true);
		GlobalData.m_player.EnableCamera( false );

		m_animPowerup.animation.Stop();
		m_animItem.animation.Play();
		m_animCostume.animation.Stop();
		m_animStar.animation.Stop();
	}
	
	/// <summary>
	/// The costume tab turns off the flat background and turns on the player camera, which makes
	/// the 3D character preview visible.
	/// </summary>
	void OpenPanelCostumes()
	{
		m_shopType = EShop.E_COSTUME;
		
		NGUITools.SetActive(m_background, false);
		
		ClosePanels();
		NGUITools.SetActive(panelCostumes, true);
		NGUITools.SetActive(panelCostumeGrid, true);

		// Clearing the cached name makes UpdateChar redraw even when the same character is still
		// centred from an earlier visit.
		m_currentChar = string.Empty;
		UpdateChar();

		GlobalData.m_player.EnableCamera( true );

		m_animPowerup.animation.Stop();
		m_animItem.animation.Stop();
		m_animCostume.animation.Play();
		m_animStar.animation.Stop();
	}

	void OpenPanelStars()
	{
		m_shopType = EShop.E_STAR;
		
		NGUITools.SetActive(m_background, true);
		
		ClosePanels();
		NGUITools.SetActive(panelStars, true);
		GlobalData.m_player.EnableCamera( false );
		
		// The star tab also refreshes the social reward buttons and clears any open notification.
		OpenCashShop();

		m_animPowerup.animation.Stop();
		m_animItem.animation.Stop();
		m_animCostume.animation.Stop();
		m_animStar.animation.Play();
	}

	void CloseShopMenu()
	{
	}

	/// <summary>
	/// Sets the buy/select/selected buttons and texts for one costume. bit is the costume's flag in
	/// GlobalStorage.m_unlockChar; bit 0 counts as owned. For example, with m_unlockChar 5 (flags 1
	/// and 4), fox (bit 1) and moose (bit 4) show Select or Selected, and panda (bit 2) shows Buy.
	/// </summary>
	void UpdateShopChar( int index, int bit )
	{
		if( (GlobalStorage.m_unlockChar & bit) > 0 || bit == 0)
		{
			NGUITools.SetActive(m_charBuy.gameObject, false );
			if( index == GlobalStorage.m_currnetChar )
			{
				NGUITools.SetActive(m_charSelect.gameObject, false );
				NGUITools.SetActive(m_charSelected.gameObject, true );
			}
			else
			{
				NGUITools.SetActive(m_charSelect.gameObject, true );
				NGUITools.SetActive(m_charSelected.gameObject, false );
			}
		}
		else
		{
			NGUITools.SetActive(m_charBuy.gameObject, true );
			NGUITools.SetActive(m_charSelect.gameObject, false );
			NGUITools.SetActive(m_charSelected.gameObject, false );
		}
		
		m_charName.text = m_charNameList[index].ToString();
		m_charDesc.text = m_charDescList[index].ToString();
		m_charPrice.text = m_charPriceList[index].ToString();
		
		// The discount is compared as text; "0" hides the discount price, friend condition, OR
		// label and star icon together.
		if( m_charDiscountList[index].ToString() == "0" )
		{
			NGUITools.SetActive(m_charDiscountCondition.gameObject, false);
			NGUITools.SetActive(m_charDiscountPrice.gameObject, false);
			NGUITools.SetActive(m_charOR.gameObject, false);
			NGUITools.SetActive(m_charStar.gameObject, false);
		}
		else
		{
			// Shows the friend-count threshold that SelectChar checks before it charges the
			// discounted price.
			m_charDiscountCondition.text = m_charDiscountConditionList[index] + "+Friends"; 
			NGUITools.SetActive(m_charDiscountCondition.gameObject, true);
			
			m_charDiscountPrice.text = m_charDiscountList[index].ToString();
			NGUITools.SetActive(m_charDiscountPrice.gameObject, true);
			
			NGUITools.SetActive(m_charOR.gameObject, true);
			NGUITools.SetActive(m_charStar.gameObject, true);
		}
	}
	
	/// <summary>
	/// Enlarges the centred image to 130×156 (1.3 times the 100×120 size of the others) and resets
	/// the rest, so the previous centre shrinks back.
	/// </summary>
	void ResizeCharImages( Transform t )
	{
		for( int i = 0; i < m_charImages.Length; i++ )
		{
			if( t == m_charImages[i] )
			{
				m_charImages[i].localScale = new Vector3( 130.0f, 156.0f, 0.0f );
			}
			else
			{
				m_charImages[i].localScale = new Vector3( 100.0f, 120.0f, 0.0f );
			}
		}
	}

	/// <summary>
	/// Maps the centred object's name to a character index and unlock flag, then updates the
	/// preview model, buy buttons, class label and lock. The name is split on '_' and the second
	/// part is used, so centred children need names of the form prefix_fox.
	/// </summary>
	void UpdateChar()
	{
		if( m_shopType != EShop.E_COSTUME )
			return;
		
		if( m_currentChar != m_center.centeredObject.name )
		{
			m_currentChar = m_center.centeredObject.name;
			ResizeCharImages( m_center.centeredObject.transform );
			
			string[] splitString = m_center.centeredObject.name.Split('_');
			Debug.Log( "center object: " + splitString[1] );
			
			// A name that matches none of the known parts leaves index at 0 without calling
			// UpdateShopChar. The flags double from moose onward (4, 8, … 256), which matches
			// 1<<(index-1) in SelectChar; for example, dino2 at index 5 gets 1<<4 = 16.
			int index = 0;
			if( splitString[1] == "dino" )
			{
				index = 0;
				UpdateShopChar(index, 0);
			}
			else if( splitString[1] == "fox" )
			{
				index = 1;
				UpdateShopChar(index, 1);
			}
			else if( splitString[1] == "panda" )
			{
				index = 2;
				UpdateShopChar(index, 2);
			}
			else if( splitString[1] == "moose" )
			{
				index = 3;
				UpdateShopChar(index, 4);
			}
			else if( splitString[1] == "dino1" )
			{
				index = 4;
				UpdateShopChar(index, 8);
			}
			else if( splitString[1] == "dino2" )
			{
				index = 5;
				UpdateShopChar(index, 16);
			}
			else if( splitString[1] == "dino3" )
			{
				index = 6;
				UpdateShopChar(index, 32);
			}
			else if( splitString[1] == "dino4" )
			{
				index = 7;
				UpdateShopChar(index, 64);
			}
			else if( splitString[1] == "dino5" )
			{
				index = 8;
				UpdateShopChar(index, 128);
			}
			else if( splitString[1] == "dino6" )
			{
				index = 9;
				UpdateShopChar(index, 256);
			}
			
			m_currentCharIndex = index;
			GlobalData.m_player.SetShopPlayer(index);
			
			string strClass = string.Empty;
			string strBuy = string.Empty;
			bool isLock = false;
			// Tier rules: index 0 is Class D and 1–3 are Class C (flags 1, 2, 4). Index 4–6 is
			// Class B and stays locked until m_unlockChar is at least 1, meaning any flag is
			// owned. Index 7 and up is Class A and stays locked until it is at least 8, which for
			// this mask means some Class B or higher flag is set.
			if( index >= 4 && index <= 6 )
			{
				strBuy = "To Unlock\nBuy a Class C\nCostume First.";
				strClass = "Class B";
				if(GlobalStorage.m_unlockChar < 1)
					isLock = true;
			}
			else if( index > 6 )
			{
				strClass = "Class A";
				strBuy = "To Unlock\nBuy a Class B\nCostume First.";
				if(GlobalStorage.m_unlockChar < 8)
					isLock = true;
			}
			else if(index < 1)
			{
				strClass = "Class D";
			}
			else if(index >= 1 && index <= 3)
			{
				strClass = "Class C";
			}
			
			m_charClass.text = strClass;
			m_charToUnlock.text = strBuy;
			
			NGUITools.SetActive(m_charClass.gameObject, true );
			NGUITools.SetActive(m_charLock.gameObject, isLock );
			NGUITools.SetActive(m_charToUnlock.gameObject, isLock );
		}
	}

	void UpdateStar()
	{
		Debug.Log ("UIShop::UpdateStar");
		// Stars and eggs are written with a prefix character that the label font is expected to
		// draw as an icon.
		m_star.text = "@ " + GlobalStorage.m_star;
		m_egg.text = "% " + GlobalStorage.m_egg;
	}
	
	/// <summary>
	/// Public wrapper so other objects can ask the shop to refresh its currency labels.
	/// </summary>
	public void UpdateStarShopEx()
	{
		Debug.Log ("UIShop::UpdateStarShop");
		UpdateStar();
	}

	/// <summary>
	/// Chooses the button's look by comparing the price with the egg balance; it is not compared
	/// with stars. The button must have at least four children, with a UILabel at child 2 and a
	/// UISprite at child 3. Passing 0 takes the second branch whenever m_egg is not negative.
	/// </summary>
	void UpdateButton(UIImageButton button, int price )
	{
		if( price > GlobalStorage.m_egg )
		{
			button.transform.GetComponent<UISprite>().spriteName = "ss1";
			button.transform.GetChild(2).gameObject.GetComponent<UILabel>().color = Color.white;
			button.transform.GetChild(3).gameObject.GetComponent<UISprite>().spriteName = "ss2";
		}
		else
		{
			button.transform.GetComponent<UISprite>().spriteName = "btn_ss1";
			button.transform.GetChild(2).gameObject.GetComponent<UILabel>().color = Color.red;
			button.transform.GetChild(3).gameObject.GetComponent<UISprite>().spriteName = "btn_ss2";
		}
	}

	/// <summary>
	/// For each upgrade, picks the level bar sprite and, while the level is 5 or lower, shows the
	/// next price from GlobalStorage.m_prices indexed by the current level. Above level 5 the buy
	/// button is hidden and the price cleared. Returns unless the upgrades tab is active.
	/// </summary>
	void UpdateItemLevel()
	{
		if( m_shopType != EShop.E_UPGRADE )
			return;

		// Levels 0–1 use the "shop2_bar_" sprite set and higher levels use "shop_bar_". Level 1
		// gives "shop2_bar_empty", level 3 gives "shop_bar_2", and level 7 gives "shop_bar_5".
		string strPrefix = "shop2_bar_";
		string strResult = string.Empty;
		strResult = GetItemLevel(GlobalStorage.m_x2Level);
		if( GlobalStorage.m_x2Level > 1)
		{
			strPrefix = "shop_bar_";
		}
		levelX2.spriteName = strPrefix + strResult;
		
		int result;
		if(GlobalStorage.m_x2Level > 5)
		{
			NGUITools.SetActive(buttonX2.gameObject, false );
			priceX2.text = string.Empty;
			UpdateButton(buttonX2, 0);
		}
		else
		{
			NGUITools.SetActive(buttonX2.gameObject, true );
			result = (int)GlobalStorage.m_prices[GlobalStorage.m_x2Level];
			priceX2.text = result.ToString();
			UpdateButton(buttonX2, result);
		}

		strPrefix = "shop2_bar_";
		strResult = GetItemLevel(GlobalStorage.m_fireLevel);
		if(GlobalStorage.m_fireLevel > 1)
		{
			strPrefix = "shop_bar_";
		}
		levelFireball.spriteName = strPrefix + strResult;
		
		if(GlobalStorage.m_fireLevel > 5)
		{
			NGUITools.SetActive(buttonFireball.gameObject, false );
			priceFire.text = string.Empty;
			UpdateButton(buttonFireball, 0);
		}
		else
		{
			NGUITools.SetActive(buttonFireball.gameObject, true );
			result = (int)GlobalStorage.m_prices[GlobalStorage.m_fireLevel];
			priceFire.text = result.ToString();
			UpdateButton(buttonFireball, result);
		}

		strPrefix = "shop2_bar_";
		strResult = GetItemLevel(GlobalStorage.m_invincibleLevel);
		if(GlobalStorage.m_invincibleLevel > 1)
		{
			strPrefix = "shop_bar_";
		}
		levelInvincible.spriteName = strPrefix + strResult;
		
		if(GlobalStorage.m_invincibleLevel > 5)
		{
			NGUITools.SetActive(buttonInvincible.gameObject, false );
			priceInvincible.text = string.Empty;
			UpdateButton(buttonInvincible, 0);
		}
		else
		{
			NGUITools.SetActive(buttonInvincible.gameObject, true );
			result = (int)GlobalStorage.m_prices[GlobalStorage.m_invincibleLevel];
			priceInvincible.text = result.ToString();
			UpdateButton(buttonInvincible, result);
		}

		strPrefix = "shop2_bar_";
		strResult = GetItemLevel(GlobalStorage.m_flyLevel);
		if(GlobalStorage.m_flyLevel > 1)
		{
			strPrefix = "shop_bar_";
		}
		levelFly.spriteName = strPrefix + strResult;
		
		if(GlobalStorage.m_flyLevel > 5)
		{
			NGUITools.SetActive(buttonFly.gameObject, false );
			priceFly.text = string.Empty;
			UpdateButton(buttonFly, 0);
		}
		else
		{
			NGUITools.SetActive(buttonFly.gameObject, true );
			result = (int)GlobalStorage.m_prices[GlobalStorage.m_flyLevel];
			priceFly.text = result.ToString();
			UpdateButton(buttonFly, result);
		}

		strPrefix = "shop2_bar_";
		strResult = GetItemLevel(GlobalStorage.m_minStarLevel);
		if(GlobalStorage.m_minStarLevel > 1)
		{
			strPrefix = "shop_bar_";
		}
		levelMinStar.spriteName = strPrefix + strResult;
		
		if(GlobalStorage.m_minStarLevel > 5)
		{
			NGUITools.SetActive(buttonMinStar.gameObject, false );
			priceMin.text = string.Empty;
			UpdateButton(buttonMinStar, 0);
		}
		else
		{
			NGUITools.SetActive(buttonMinStar.gameObject, true );
			result = (int)GlobalStorage.m_prices[GlobalStorage.m_minStarLevel];
			priceMin.text = result.ToString();
			UpdateButton(buttonMinStar, result);
		}

		strPrefix = "shop2_bar_";
		strResult = GetItemLevel(GlobalStorage.m_magnetLevel);
		if(GlobalStorage.m_magnetLevel > 1)
		{
			strPrefix = "shop_bar_";
		}
		levelMagnet.spriteName = strPrefix + strResult;
		
		if(GlobalStorage.m_magnetLevel > 5)
		{
			NGUITools.SetActive(buttonMagnet.gameObject, false );
			priceMagnet.text = string.Empty;
			UpdateButton(buttonMagnet, 0);
		}
		else
		{
			NGUITools.SetActive(buttonMagnet.gameObject, true );
			result = (int)GlobalStorage.m_prices[GlobalStorage.m_magnetLevel];
			priceMagnet.text = result.ToString();
			UpdateButton(buttonMagnet, result);
		}

		strPrefix = "shop2_bar_";
		strResult = GetItemLevel(GlobalStorage.m_sandwatchLevel);
		if(GlobalStorage.m_sandwatchLevel > 1)
		{
			strPrefix = "shop_bar_";
		}
		levelSandwatch.spriteName = strPrefix + strResult;
		
		if(GlobalStorage.m_sandwatchLevel > 5)
		{
			NGUITools.SetActive(buttonSandwatch.gameObject, false );
			priceSandwatch.text = string.Empty;
			UpdateButton(buttonSandwatch, 0);
		}
		else
		{
			NGUITools.SetActive(buttonSandwatch.gameObject, true );
			result = (int)GlobalStorage.m_prices[GlobalStorage.m_sandwatchLevel];
			priceSandwatch.text = result.ToString();
			UpdateButton(buttonSandwatch, result);
		}

		// The box and consumables get the same affordability styling, using their fixed
		// GlobalStorage prices.
		UpdateButton(buttonBox, GlobalStorage.m_priceBox);
		UpdateButton(buttonHelmet, GlobalStorage.m_priceHelmet);
		UpdateButton(buttonMask, GlobalStorage.m_priceMask);
		UpdateButton(buttonGlasses, GlobalStorage.m_priceGlasses);
	}

	/// <summary>
	/// Converts a stored level to a bar suffix: the level is reduced by one, 0 becomes "empty", and
	/// values above 5 are capped at 5. Level 0 would give "-1".
	/// </summary>
	string GetItemLevel(int level)
	{
		level --;
		if(level == 0)
			return "empty";
		
		if(level > 5)
			level = 5;
		
		return level.ToString();
	}

	void UpdateItemCount()
	{
		string commonLabel = "You got: ";
		
		labelCountGlasses.text = commonLabel + GlobalStorage.m_itemGlasses.ToString();
		labelCountHelmet.text = commonLabel + GlobalStorage.m_itemHelmet.ToString();
		labelCountMask.text = commonLabel + GlobalStorage.m_itemMask.ToString();
		labelCountHeadStart500.text = commonLabel + GlobalStorage.m_itemHead500.ToString();
		labelCountHeadStart1000.text = commonLabel + GlobalStorage.m_itemHead1000.ToString();
		labelCountExtraLife.text = commonLabel + GlobalStorage.m_itemExtraLife.ToString();
		labelCountWarp.text = commonLabel + GlobalStorage.m_itemWarp.ToString();
	}

	/// <summary>
	/// Button handlers, wired by name from the UI; each one only forwards its item to BuyItem.
	/// </summary>
	void PopUpX2()
	{
		BuyItem(EItems.EItem_X2);
	}

	void PopUpFly()
	{
		BuyItem(EItems.EItem_Fly);
	}

	void PopUpFire()
	{
		BuyItem(EItems.EItem_Fire);
	}

	void PopUpInvincible()
	{
		BuyItem(EItems.EItem_Invincible);
	}

	void PopUpBox()
	{
		BuyItem(EItems.EItem_Box);
	}

	void PopUpGlasses()
	{
		BuyItem(EItems.EItem_Glasses);
	}

	void PopUpHelmet()
	{
		BuyItem(EItems.EItem_Helmet);
	}

	void PopUpMask()
	{
		BuyItem(EItems.EItem_Mask);
	}
	
	void PopUpMin()
	{
		BuyItem(EItems.EItem_Min);
	}

	void PopUpMagnet()
	{
		BuyItem(EItems.EItem_Magnet);
	}

	void PopUpSandwatch()
	{
		BuyItem(EItems.EItem_Sandwatch);
	}

	void PopMysteryBox()
	{
		BuyItem(EItems.EItem_Box);
	}

	void PopUpMoose()
	{
		BuyItem(EItems.EItem_Moose);	
	}
	
	void PopUpFox()
	{
		BuyItem(EItems.EItem_Fox);		
	}
	
	void PopUpPanda()
	{
		BuyItem(EItems.EItem_Panda);
	}

	void PopUpHead500()
	{
		BuyItem(EItems.EItem_Head500);
	}
	
	void PopUpHead1000()
	{
		BuyItem(EItems.EItem_Head1000);
	}
	
	void PopUpExtraLife()
	{
		BuyItem(EItems.EItem_ExtraLife);
	}

	void PopUpWarp()
	{
		BuyItem(EItems.EItem_Warp);
	}

	void PopUp099()
	{
		BuyItem(EItems.EItem_099);
	}

	void PopUp299()
	{
		BuyItem(EItems.EItem_299);
	}
	
	void PopUp499()
	{
		BuyItem(EItems.EItem_499);
	}

	void PopUpEgg099()
	{
		BuyItem( EItems.EItem_EGG099 );
	}
	
	void PopUpEgg299()
	{
		BuyItem( EItems.EItem_EGG299 );
	}
	
	void PopUpEgg499()
	{
		BuyItem( EItems.EItem_EGG499 );
	}

	/// <summary>
	/// Routes a purchase by context. In the star tab, when m_directEgg is set, or for
	/// booster/rebirth buy types, only the six cash/egg packs act and any other item is ignored.
	/// Otherwise GlobalStorage performs the in-game purchase and returns false when it fails.
	/// </summary>
	void BuyItem( EItems item ) {
		if(IsDragged())
			return;

		bool result = true;
		selectedItem = item;

		if( m_shopType == EShop.E_STAR || GlobalData.m_directEgg == true || GlobalData.m_buyType == BuyType.E_BOOSTER || GlobalData.m_buyType == BuyType.E_REBIRTH)
		{
			// Pack indices 0–2 are star packs and 3–5 are egg packs, matching the product ids in
			// BuyCashItem.
			switch( selectedItem )
			{
			case EItems.EItem_099:
				BuyCashItem(0);
				break;
			case EItems.EItem_299:
				BuyCashItem(1);
				break;
			case EItems.EItem_499:
				BuyCashItem(2);
				break;
			case EItems.EItem_EGG099:
				BuyCashItem(3);
				break;
			case EItems.EItem_EGG299:
				BuyCashItem(4);
				break;
			case EItems.EItem_EGG499:
				BuyCashItem(5);
				break;
			}
		}
		else
		{
			switch(selectedItem)
			{
			case EItems.EItem_X2:
				result = GlobalStorage.UpgradeX2();
				break;
			case EItems.EItem_Fly:
				result = GlobalStorage.UpgradeFly();
				break;
			case EItems.EItem_Fire:
				result = GlobalStorage.UpgradeFire();
				break;
			case EItems.EItem_Invincible:
				result = GlobalStorage.UpgradeInvincible();
				break;
			case EItems.EItem_Glasses:
				result = GlobalStorage.BuyGlasses();
				break;
			case EItems.EItem_Helmet:
				result = GlobalStorage.BuyHelmet();
				break;
			case EItems.EItem_Mask:
				result = GlobalStorage.BuyMask();
				break;
			case EItems.EItem_Min:
				result = GlobalStorage.UpgradeMinStar();
				break;
			case EItems.EItem_Magnet:
				result = GlobalStorage.UpgradeMagnet();
				break;
			case EItems.EItem_Sandwatch:
				result = GlobalStorage.UpgradeSandwatch();
				break;
			case EItems.EItem_Box:
				result = GlobalStorage.BuyBox(out box_helmet, out box_mask, out box_glasses, out box_star);
				break;
			case EItems.EItem_Head500:
				result = GlobalStorage.BuyHead500();
				break;
			case EItems.EItem_Head1000:
				result = GlobalStorage.BuyHead1000();
				break;
			case EItems.EItem_ExtraLife:
				result = GlobalStorage.BuyExtraLife();
				break;
			case EItems.EItem_Warp:
				result = GlobalStorage.BuyWarp();
				break;
			// Items without a case, such as the cash packs in the other branch, leave result true
			// and go on to the refresh below.
			default:
				break;
			};
			
			if(result == false)
			{
				// After 2 seconds the notification closes and OpenPanelStars runs, which takes the
				// user to the pack tab.
				OpenNotification( "Not Enough Stars! \n More Stars & Eggs are Available.", 2.0f, "OpenPanelStars" );
				return;
			}
			
			// Box contents were already chosen by BuyBox; the reveal screen shows them only after
			// StartBox.
			if(selectedItem == EItems.EItem_Box)
			{
				OpenMysteryBox();
			}
			else
			{
				UpdateItemCount();
				UpdateItemLevel();
				UpdateStar();
				// UpdateChar returns at once unless the costume tab is active.
				UpdateChar();
			}
		}
	}

	void CancelPopUp() {
	}
	
	/// <summary>
	/// Records the pointer position when a press starts.
	/// </summary>
	void ShopModeDown()
	{
		m_downPosition = Input.mousePosition;
	}
	
	/// <summary>
	/// Always returns false, so BuyItem never skips a tap as a drag.
	/// </summary>
	bool IsDragged()
	{
		return false;
	}

	/// <summary>
	/// Sets the state of the two social reward buttons from m_postSNS. Bit 0x0001 controls
	/// m_buttonFB and bit 0x0002 controls m_buttonTW. A clear bit shows the button with "+300"; a
	/// set bit hides it and sets the label to "DONE".
	/// </summary>
	void OpenCashShop() {
		m_shopType = EShop.E_STAR;
		if((GlobalStorage.m_postSNS & 0x0001) == 0)
		{
			NGUITools.SetActive( m_buttonFB, true );
			m_lableFB.text = "+300";
		}
		else
		{
			NGUITools.SetActive( m_buttonFB, false );
			m_lableFB.text = "DONE";
		}
		
		if((GlobalStorage.m_postSNS & 0x0002) == 0)
		{
			NGUITools.SetActive( m_buttonTW, true );
			m_lableTW.text = "+300";
		}
		else
		{
			NGUITools.SetActive( m_buttonTW, false );
			m_lableTW.text = "DONE";
		}
		
		NGUITools.SetActive(m_screenNotification, false);
	}

	void CloseCashShop() {
		// The type becomes E_UPGRADE, so the UpdateChar call that follows returns at once.
		m_shopType = EShop.E_UPGRADE;
		UpdateChar();
	}

	/// <summary>
	/// Scrolls each tab's draggable list back to its start. A panel without a UIDraggablePanel
	/// child is skipped.
	/// </summary>
	void RepositionPanels() 
	{
		UIDraggablePanel panel = panelItems.GetComponentInChildren<UIDraggablePanel>();
		if(panel != null)
		{
			panel.ResetPosition();
		}

		panel = panelPowerups.GetComponentInChildren<UIDraggablePanel>();
		if(panel != null)
		{
			panel.ResetPosition();
		}

		panel = panelCostumes.GetComponentInChildren<UIDraggablePanel>();
		if(panel != null)
		{
			panel.ResetPosition();
		}

		panel = panelStars.GetComponentInChildren<UIDraggablePanel>();
		if(panel != null)
		{
			panel.ResetPosition();
		}
	}

	/// <summary>
	/// Starts a Google in-app purchase for pack index 0–5. When IAP is unavailable it shows a
	/// notification with no follow-up action. Otherwise the in-progress overlay is shown before the
	/// request, and any index outside 0–5 shows the overlay without sending a request.
	/// </summary>
	void BuyCashItem( int index ) {
		Debug.Log ("BuyCashItem()");
		
		if( GlobalStorage.m_IAPAvailable == false )
		{
			OpenNotification( "You can't make payments!\nCheck your Internet connection\nor AppStore Log-In.", 2.0f, "" );
			return;
		}
		
		OpenPurchaseInProgressShop();

		if(index == 0)
		{
			GoogleIAB.purchaseProduct("star_10k"); 
		}
		else if(index == 1)
		{
			GoogleIAB.purchaseProduct("star_50k"); 
		}
		else if(index == 2)
		{
			GoogleIAB.purchaseProduct("star_100k"); 
		}
		else if(index == 3)
		{
			GoogleIAB.purchaseProduct("egg_100"); 
		}
		else if(index == 4)
		{
			GoogleIAB.purchaseProduct("egg_500"); 
		}
		else if(index == 5)
		{
			GoogleIAB.purchaseProduct("egg_1000"); 
		}
	}
	
	/// <summary>
	/// Shows the blocking overlay and hides all tabs behind it.
	/// </summary>
	public void OpenPurchaseInProgressShop() {
		
		NGUITools.SetActive(screenPurchaseInProgress, true);
		
		ClosePanels();
		
	}
	
	/// <summary>
	/// Hides the overlay and refreshes the currency labels; it does not reopen a tab.
	/// </summary>
	public void ClosePurchaseInProgressShop() {
		
		Debug.Log("UIShop::ClosePurchaseInProgressShop()");
		
		NGUITools.SetActive(screenPurchaseInProgress, false);
		
		UpdateStar();
	}
	
	/// <summary>
	/// Asks GlobalStorage.OpenGiftBox for the contents first and hides them behind "?" until
	/// StartBox runs the reveal; it plays no open sound, unlike OpenMysteryBox.
	/// </summary>
	public void OpenGiftBox()
	{
		GlobalStorage.OpenGiftBox( out box_helmet, out box_mask, out box_glasses, out box_star);
		
		labelTitle.text = "GIFT BOX";
		
		labelhelmet.text = "x ?";
		labelmask.text = "x ?";
		labelglasses.text = "x ?";
		labelstar.text = "x ?";
		
		NGUITools.SetActive(screenMysteryBox, true);
		NGUITools.SetActive(boxGo.gameObject, true);
	}
	
	/// <summary>
	/// Reuses the box screen for a bought box. The box_* counts must already be set by BuyItem
	/// before StartBox begins the reveal.
	/// </summary>
	public void OpenMysteryBox() {
		labelTitle.text = "MYSTERY BOX";
		
		labelhelmet.text = "x ?";
		labelmask.text = "x ?";
		labelglasses.text = "x ?";
		labelstar.text = "x ?";
		
		NGUITools.SetActive(screenMysteryBox, true);
		NGUITools.SetActive(boxGo.gameObject, true);
		
		GlobalData.m_player.m_uiManager.PlaySoundBoxOpen();
	}
	
	/// <summary>
	/// Also called from OpenShopMenu to clear any leftover reveal. Zeroing box_* after the reveal
	/// means a later StartBox without a new purchase would show zeros. Both this shop's counters
	/// and the main UI's star display are refreshed.
	/// </summary>
	public void CloseMysteryBox() {
		NGUITools.SetActive(screenMysteryBox, false);
		
		isBoxStart = false;
		
		box_helmet = 0;
		box_mask = 0;
		box_glasses = 0;
		box_star = 0;
		
		UpdateItemCount();
		UpdateStar();
		
		GlobalData.m_player.m_uiManager.UpdateStar();
	}
	
	/// <summary>
	/// Hides the go button so the reveal cannot be restarted while it runs.
	/// </summary>
	void StartBox() {
		isBoxStart = true;
		openTime = Time.time;
		
		NGUITools.SetActive(boxGo.gameObject, false);
		
		GlobalData.m_player.m_uiManager.PlaySoundBoxStart();
	}

	/// <summary>
	/// Buy-or-select for the centred costume. Index 0 uses BuyDino; the others use BuyChar with
	/// flag 1&lt;&lt;(index-1). Class B costumes (4–6) return with no message unless m_unlockChar
	/// is at least 1; Class A (7–9) needs at least 8.
	/// </summary>
	void SelectChar()
	{
		Debug.Log("SelectChar()");
		bool result = true;

		if(m_currentCharIndex == 0)
		{
			result = GlobalStorage.BuyDino();
			UpdateShopChar(m_currentCharIndex, 0);
		}

		if( m_currentCharIndex == 1 )
		{
			// Here index holds a price: the list price, or the discounted price when
			// GetUserCount() - 1 reaches the discount condition. For example, a condition of 3
			// with 4 users gives 3 >= 3, so the discounted price is charged.
			int index = m_charPriceList[m_currentCharIndex];
			if( GlobalSNS.GetUserCount() - 1 >= m_charDiscountConditionList[m_currentCharIndex] )
			{
				index = m_charDiscountList[m_currentCharIndex];
			}
			result = GlobalStorage.BuyChar(m_currentCharIndex, (1<<(m_currentCharIndex-1)), index);
			UpdateShopChar(m_currentCharIndex, (1<<(m_currentCharIndex-1)));
		}
		else if( m_currentCharIndex == 2 )
		{
			int index = m_charPriceList[m_currentCharIndex];
			if( GlobalSNS.GetUserCount() - 1 >= m_charDiscountConditionList[m_currentCharIndex] )
			{
				index = m_charDiscountList[m_currentCharIndex];
			}
			result = GlobalStorage.BuyChar(m_currentCharIndex, (1<<(m_currentCharIndex-1)), index);
			UpdateShopChar(m_currentCharIndex, (1<<(m_currentCharIndex-1)));
		}
		else if( m_currentCharIndex == 3 )
		{
			int index = m_charPriceList[m_currentCharIndex];
			if( GlobalSNS.GetUserCount() - 1 >= m_charDiscountConditionList[m_currentCharIndex] )
			{
				index = m_charDiscountList[m_currentCharIndex];
			}
			result = GlobalStorage.BuyChar(m_currentCharIndex, (1<<(m_currentCharIndex-1)), index);
			UpdateShopChar(m_currentCharIndex, (1<<(m_currentCharIndex-1)));
		}
		else if( m_currentCharIndex == 4 )
		{
			if(GlobalStorage.m_unlockChar < 1)
				return;
			
			int index = m_charPriceList[m_currentCharIndex];
			if( GlobalSNS.GetUserCount() - 1 >= m_charDiscountConditionList[m_currentCharIndex] )
			{
				index = m_charDiscountList[m_currentCharIndex];
			}
			result = GlobalStorage.BuyChar(m_currentCharIndex, (1<<(m_currentCharIndex-1)), index);
			UpdateShopChar(m_currentCharIndex, (1<<(m_currentCharIndex-1)));
		}
		else if( m_currentCharIndex == 5 )
		{
			if(GlobalStorage.m_unlockChar < 1)
				return;
			
			int index = m_charPriceList[m_currentCharIndex];
			if( GlobalSNS.GetUserCount() - 1 >= m_charDiscountConditionList[m_currentCharIndex] )
			{
				index = m_charDiscountList[m_currentCharIndex];
			}
			result = GlobalStorage.BuyChar(m_currentCharIndex, (1<<(m_currentCharIndex-1)), index);
			UpdateShopChar(m_currentCharIndex, (1<<(m_currentCharIndex-1)));
		}
		else if( m_currentCharIndex == 6 )
		{
			if(GlobalStorage.m_unlockChar < 1)
				return;
			
			int index = m_charPriceList[m_currentCharIndex];
			if( GlobalSNS.GetUserCount() - 1 >= m_charDiscountConditionList[m_currentCharIndex] )
			{
				index = m_charDiscountList[m_currentCharIndex];
			}
			result = GlobalStorage.BuyChar(m_currentCharIndex, (1<<(m_currentCharIndex-1)), index);
			UpdateShopChar(m_currentCharIndex, (1<<(m_currentCharIndex-1)));
		}
		else if( m_currentCharIndex == 7 )
		{
			if(GlobalStorage.m_unlockChar < 8)
				return;

			int index = m_charPriceList[m_currentCharIndex];
			if( GlobalSNS.GetUserCount() - 1 >= m_charDiscountConditionList[m_currentCharIndex] )
			{
				index = m_charDiscountList[m_currentCharIndex];
			}
			result = GlobalStorage.BuyChar(m_currentCharIndex, (1<<(m_currentCharIndex-1)), index);
			UpdateShopChar(m_currentCharIndex, (1<<(m_currentCharIndex-1)));
		}
		else if( m_currentCharIndex == 8 )
		{
			if(GlobalStorage.m_unlockChar < 8)
				return;
			
			int index = m_charPriceList[m_currentCharIndex];
			if( GlobalSNS.GetUserCount() - 1 >= m_charDiscountConditionList[m_currentCharIndex] )
			{
				index = m_charDiscountList[m_currentCharIndex];
			}
			result = GlobalStorage.BuyChar(m_currentCharIndex, (1<<(m_currentCharIndex-1)), index);
			UpdateShopChar(m_currentCharIndex, (1<<(m_currentCharIndex-1)));
		}
		else if( m_currentCharIndex == 9 )
		{
			if(GlobalStorage.m_unlockChar < 8)
				return;
			
			int index = m_charPriceList[m_currentCharIndex];
			if( GlobalSNS.GetUserCount() - 1 >= m_charDiscountConditionList[m_currentCharIndex] )
			{
				index = m_charDiscountList[m_currentCharIndex];
			}
			result = GlobalStorage.BuyChar(m_currentCharIndex, (1<<(m_currentCharIndex-1)), index);
			UpdateShopChar(m_currentCharIndex, (1<<(m_currentCharIndex-1)));
		}
		
		// The preview model and currency labels are refreshed before the failure check, so they
		// update whether or not the purchase succeeded.
		GlobalData.m_player.SetShopPlayer(m_currentCharIndex);
		
		UpdateStar();
		
		if(result == false)
		{
			OpenNotification( "Not Enough Stars! \n More Stars & Eggs are Available.", 2.0f, "OpenPanelStars" );
			return;
		}
	}
	
	public void PostFacebook()
	{
	}
	
	public void PostTwitter()
	{
	}

	/// <summary>
	/// Hides all tabs and shows msg for time seconds, then calls CloseNotification through Invoke.
	/// A non-empty func names another method on this component, which is invoked after the same
	/// delay.
	/// </summary>
	public void OpenNotification(string msg, float time, string func)
	{
		Debug.Log("UIShop::OpenNotification()");

		ClosePanels();
		NGUITools.SetActive(m_screenNotification, true);
		
		m_screenLabel.text = msg;

		Invoke("CloseNotification", time);

		if( func.Length > 0)
		{
			Invoke(func, time);
		}
	}
	
	void CloseNotification()
	{
		Debug.Log("UIShop::CloseNotification()");

		NGUITools.SetActive(m_screenNotification, false);
		
		Debug.Log("GlobalData.m_buyType: " + GlobalData.m_buyType);
		// The previous tab is only reopened while the UI manager reports the shop as open and the
		// purchase did not come from the booster or rebirth flow.
		if(GlobalData.m_player.m_uiManager.IsInShop() && GlobalData.m_buyType != BuyType.E_BOOSTER && GlobalData.m_buyType != BuyType.E_REBIRTH)
		{
			OpenPreviousPanel();
		}
	}
	
	/// <summary>
	/// Rebuilds whichever tab m_shopType names, which restores the panels that OpenNotification
	/// hid.
	/// </summary>
	void OpenPreviousPanel()
	{
		if(m_shopType == EShop.E_UPGRADE)
		{
			OpenPanelPowerUps();
		}
		else if(m_shopType == EShop.E_ITEM)
		{
			OpenPanelItems();
		}
		else if(m_shopType == EShop.E_COSTUME)
		{
			OpenPanelCostumes();
		}
		else if(m_shopType == EShop.E_STAR)
		{
			OpenPanelStars();
		}
	}
	
	/// <summary>
	/// Forwards the request to the player's video ad manager.
	/// </summary>
	public void PlayVideoAd()
	{
		GlobalData.m_player.m_adcolonyManager.PlayVideoAd();
	}
}
