/*
 * Drives the weapon upgrade screen, where the player picks one of four arrows or one of several
 * bows from a scrolling button list and then buys, equips or levels up that weapon. Init clones a
 * template button per weapon record, Reset syncs the bow selection with the equipped bow and lays
 * the lists out, and OnClick routes presses by the pressed object's name. After each change
 * resetLeft and resetRight redraw the panel from ak_GameData, reading currentType and the two
 * selected indices, which most methods share. Stat bars are filled by turning upgrade-config
 * values into display numbers and dividing them by fixed maxima.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.UI;
using jalriNor.Unity;


public class ak_WeaponUpgradeState : ak_NGUIPanelState
{
	/// <summary>
	/// Table holding the arrow buttons; the arrow layout coroutine sorts and repositions it.
	/// </summary>
	private UITable uiTable1;

	/// <summary>
	/// Table holding the bow buttons; the bow layout coroutine sorts and repositions it.
	/// </summary>
	private UITable uiTable2;

	/// <summary>
	/// Local x the button scroll views spring back to for the first button. This default is used
	/// until initBowButtonsC replaces it from the panel width and the bow list's anchor, and both
	/// pages' scrolling read it.
	/// </summary>
	private float scrollviewStartPosX = -146f;

	/// <summary>
	/// Makes the arrow-list layout coroutine run only once per Init; switchPage sets it when the
	/// arrow page is first opened.
	/// </summary>
	private bool arrowButtonInited;

	/// <summary>
	/// Same one-time guard for the bow-list layout, set through initBowButtons during Reset.
	/// </summary>
	private bool bowButtonInited;

	/// <summary>
	/// Page shown and target of buy, equip and upgrade actions; it also decides which selected
	/// index and id offset getWeaponId uses.
	/// </summary>
	private UpgradeType currentType = UpgradeType.Bow;

	/// <summary>
	/// Zero-based index of the highlighted arrow button, 0 to 3, parsed from the button's name.
	/// </summary>
	private int select_arrow_btn;

	/// <summary>
	/// Zero-based index of the highlighted bow button; 0 is the bow with id P_weapon_05.
	/// </summary>
	private int select_bow_btn;

	/// <summary>
	/// UpgradeConfig field names for bow stats, also used as row suffixes so that "upgrade_" plus a
	/// name finds the row in the parameter panel.
	/// </summary>
	private List<string> bowFileds
		= new List<string>
		  {
			        "base_atk",
			        "speed",
			        "stability",
			        "convergent"
		  };

	/// <summary>
	/// Bow stat icons by row; the shown code reads only entry 1, to restore the speed row after the
	/// arrow page has changed it.
	/// </summary>
	private List<string> bowFiledIcon
		= new List<string>
		  {
			        "baseattack_icon",
			        "bowspeed_icon",
			        string.Empty,
			        string.Empty,
		  };

	/// <summary>
	/// Arrow stat fields: entry 0 feeds the attack row, and entry 1 plus the selected arrow index
	/// feeds the second row, so the four arrows map to entries 1 to 4.
	/// </summary>
	private List<string> arrowFileds
		= new List<string>
		  {
			        "arrow_atk",
			        "normal_crt",
			        "ex_rng",
			        "div_num",
			        "normal_crt",
		  };

	/// <summary>
	/// Icon for the second stat row per arrow, indexed the same way as arrowFileds.
	/// </summary>
	private List<string> arrowFiledIcon
		= new List<string>
		  {
			        "baseattack_icon",
			        "arrowcritical_icon",
			        "arrowexplo_icon",
			        "arrowsplit_icon",
			        "arrowcritical_icon"
		  };

	/// <summary>
	/// Caption for the second stat row per arrow, indexed the same way as arrowFileds.
	/// </summary>
	private List<string> arrowFiledName
		= new List<string>
		  {
			        "BASE ATTACK",
			        "CRITICAL",
			        "RANGE",
			        "TARGET",
			        "CRITICAL"
		  };

	/// <summary>
	/// Denominators for stat bar fill; setProperty divides displayValue by these, so every field
	/// name passed to it needs an entry here or the lookup throws.
	/// </summary>
	private Dictionary<string, float> propertyMaxDict
		= new Dictionary<string, float>
		  {
			        { "arrow_atk", 500f },
			        { "normal_crt", 25f },
			        { "ex_rng", 15f },
			        { "div_num", 5f },
			        { "base_atk", 250f },
			        { "speed", 140f },
			        { "stability", 140f },
			        { "convergent", 140f }
		  };

	/// <summary>
	/// Built on first click and shared by all instances; maps a pressed object's name to the action
	/// OnClick runs.
	/// </summary>
	private static Dictionary<string, int> clickActionMap;

	/// <summary>
	/// Lazily built, shared map from field name to the conversion displayValue applies.
	/// </summary>
	private static Dictionary<string, int> displayValueMap;

	/// <summary>
	/// Lazily built, shared map from field name to the text format propertyFormat applies.
	/// </summary>
	private static Dictionary<string, int> propertyFormatMap;

	/// <summary>
	/// Builds the holders and clones one list button per weapon record. Records 0 to 3 go to the
	/// arrow list and records 4 onward go to the bow list, so SelectAll must return at least five
	/// records in id order.
	/// </summary>
	public override void Init()
	{
		AddHolder(new ak_TopbarHolder("common_topbar", false));
		// The 3D stage holder exists only on high or mid system levels; playUpgradeEffect and the
		// model calls in resetLeft sit behind the same check.
		if (SysInfoManager.IsSysLevelHighOrMid)
		{
			AddHolder(new ak_BowArrowStageHolder("BowArrowStage"));
		}
		AddHolder(new ak_BowArrowTextureHolder("WeaponPanel"));

		ak_NGUIPrefabHolder holder = GetHolderByName("WeaponPanel");

		// The prefab's own button "upgrade_btn0" serves as the template and as the first arrow
		// button.
		GameObject uiItem1 = holder.GetComponent<Transform>("arrow_buttons/Grid/upgrade_btn0").gameObject;
		List<WeaponInfo> weaponInfos = ak_GameData.Instance.SelectAll<WeaponInfo>();
		uiTable1 = holder.GetComponent<UITable>("arrow_buttons/Grid");
		GetComponent<UILabel>(uiItem1, "upgrade_bowname").text = weaponInfos[0].name;
		ak_NGUIResHelper.SetIcon(GetComponent<UISprite>(uiItem1, "upgrade_icon_bow1_pic"), weaponInfos[0].icon);

		// Clones the template three times for arrows 1 to 3.
		for (int i = 1; i < 4; i++)
		{
			GameObject uiItem = Object.Instantiate(uiItem1) as GameObject;
			uiItem.transform.parent = uiItem1.transform.parent;
			// "upgrade_btn" is 11 characters, so the "(Clone)" suffix is dropped and the index
			// appended, giving "upgrade_btn1" to "upgrade_btn3"; later code parses the index back
			// with Substring(11).
			uiItem.name = string.Format("{0}{1}", uiItem.name.Substring(0, 11), i);
			// Each clickable child of the clone gets OnClick, so its background and other click
			// targets reach the handler.
			NGUIClick[] ngClks = uiItem.GetComponentsInChildren<NGUIClick>();
			for (int j = 0; j < ngClks.Length; j++)
			{
				NGUIClick ngClk = ngClks[j];
				ngClk.onClick += OnClick;
			}
			GetComponent<UILabel>(uiItem, "upgrade_bowname").text = weaponInfos[i].name;
			UISprite pic = GetComponent<UISprite>(uiItem, "upgrade_icon_bow1_pic");
			ak_NGUIResHelper.SetIcon(pic, weaponInfos[i].icon);
		}

		// The bow list uses its own template with the same names, filled from record 4.
		uiTable2 = holder.GetComponent<UITable>("bow_buttons/Grid");

		//bow button
		uiItem1 = holder.GetComponent<Transform>("bow_buttons/Grid/upgrade_btn0").gameObject;
		GetComponent<UILabel>(uiItem1, "upgrade_bowname").text = weaponInfos[4].name;
		ak_NGUIResHelper.SetIcon(GetComponent<UISprite>(uiItem1, "upgrade_icon_bow1_pic"), weaponInfos[4].icon);
		// Bow clones are named with two digits, for example record 6 gives "upgrade_btn02", so
		// that sorting the table by name keeps them in order after "upgrade_btn0".
		for (int i = 5; i < weaponInfos.Count; i++)
		{
			GameObject uiItem = Object.Instantiate(uiItem1) as GameObject;
			uiItem.transform.parent = uiItem1.transform.parent;
			uiItem.name = string.Format("{0}{1}", uiItem.name.Substring(0, 11), (i - 4).ToString("D2"));
			NGUIClick[] ngClks = uiItem.GetComponentsInChildren<NGUIClick>();
			for (int j = 0; j < ngClks.Length; j++)
			{
				NGUIClick ngClk = ngClks[j];
				ngClk.onClick += OnClick;
			}
			GetComponent<UILabel>(uiItem, "upgrade_bowname").text = weaponInfos[i].name;
			UISprite pic = GetComponent<UISprite>(uiItem, "upgrade_icon_bow1_pic");
			ak_NGUIResHelper.SetIcon(pic, weaponInfos[i].icon);
		}
		// Cleared so the layout coroutines run again after a rebuild.
		arrowButtonInited = false;
		bowButtonInited = false;
	}

	/// <summary>
	/// Looks up the pressed object's name and runs action 0 (select a list button), 1 (switch tab),
	/// 2 (buy), 3 (equip) or 4 (upgrade); names not in the map are ignored.
	/// </summary>
	public override void OnClick(GameObject go, object obj)
	{
		string weapondId = string.Empty;
		WeaponInfo weaponInfo = null;
		string goName = go.name;


			if (goName != null)
			{
				if (ak_WeaponUpgradeState.clickActionMap == null)
				{
                    Dictionary<string, int> map = new Dictionary<string, int>(7);
					map.Add("upgrade_bow1_bg", 0);
					map.Add("upgrade_bow2_bg", 0);
					map.Add("upgrade_bow_blue_bg", 1);
					map.Add("upgrade_bow_yellow_bg", 1);
					map.Add("upgrade_start_yellow", 2);
					map.Add("upgrade_blue", 3);
					map.Add("upgrade_start_green", 4);
					clickActionMap = map;
				}
                int clickAction;
                if (clickActionMap.TryGetValue(goName, out clickAction))
				{
					switch (clickAction)
					{
					case 0:
                    {
                        // The pressed background sits under "upgrade_bowblue" inside the button,
                        // so two steps up reach the button whose name ends in its index, for
                        // example "upgrade_btn02" gives 2.
                        Transform row = go.transform.parent.parent;
                        int buttonIndex = int.Parse(row.name.Substring(11));
                        bool isArrow = this.currentType == UpgradeType.Arrow;
                        if (isArrow)
                        {
                            this.select_arrow_btn = buttonIndex;
                        }
                        else
                        {
                            this.select_bow_btn = buttonIndex;
                        }
                        // Redraws both sides for the new selection, then springs the list towards
                        // the selected button.
                        this.resetLeft();
                        this.resetRight();
                        this.scrollEffect(isArrow);
                        SingletonScript<Handler>.Instance.StartCoroutine(this.selectWeaponEffectC());
                        SingletonScript<SoundManager>.Instance.PlayEffect("system_button", true);
                        break;
                    }
					case 1:
                    {
                        // The pressed sprite's parent is the tab, "upgrade_arrow" or
                        // "upgrade_bow", which switchPage uses to pick the page.
                        this.switchPage(go.transform.parent.name);
                        SingletonScript<Handler>.Instance.StartCoroutine(this.selectWeaponEffectC());
                        SingletonScript<SoundManager>.Instance.PlayEffect("system_seceltChange", true);
                        break;
                    }
					case 2:
                        // Buy: the weapon's item config gives the currency item id (price2) and
                        // the amount (price2_count); weapons without an item config cannot be
                        // bought here.
                        weapondId = this.getWeaponId(this.currentType);
                        ItemConfig itemConfig = ak_GameData.Instance.GetItemConfig(weapondId);
                        if (itemConfig == null)
                        {
                            break;
                        }
                        // The player's balance is the count of the currency item itself. When it
                        // is short the shop opens instead: on the gold tab when the currency is
                        // "item02", otherwise on the bucks tab.
                        if (itemConfig.price2_count > ak_GameData.Instance.GetItemConfig(itemConfig.price2).count)
                        {
                            UnityEngine.Debug.Log("bucks/golds is not enough");
                            ShopType shopType = (!itemConfig.price2.Equals("item02")) ? ShopType.Buck : ShopType.Gold;
                            Singleton<DoodleLegion>.Instance.UINext<ak_ShopState>(shopType);
                            break;
                        }
                        else
                        {
                            // Pays, unlocks, and equips the new weapon at once before redrawing.
                            ak_GameData.Instance.UpdateItemConfig(itemConfig.price2, -itemConfig.price2_count, true);
                            ak_GameData.Instance.UnlockWeapon(weapondId);
                            ak_WeaponUpgradeState.equipBow(weapondId);
                            SingletonScript<SoundManager>.Instance.PlayEffect("system_unlock", false);
                            this.resetLeft();
                            this.resetRight();
                            break;
                        }
					case 3:
                        // Equip acts only on the bow page; on the arrow page the press does
                        // nothing.
                        if (this.currentType == UpgradeType.Bow)
                        {
                            string newEquipedBow = this.getWeaponId(this.currentType);
                            ak_WeaponUpgradeState.equipBow(newEquipedBow);
                            this.resetLeft();
                            this.resetRight();
                            SingletonScript<SoundManager>.Instance.PlayEffect("system_equip", false);
                            break;
                        }
                        break;
					case 4:
                        // Upgrade: a weapon already at max_level is left as is.
                        weapondId = this.getWeaponId(this.currentType);
                        weaponInfo = ak_GameData.Instance.GetWeaponInfo(weapondId);
                        if (weaponInfo.level >= weaponInfo.max_level)
                        {
                            break;
                        }
                        UpgradeConfig upgradeInfo = ak_GameData.Instance.GetUpgradeInfo(weaponInfo);
                        // The price is read from the config of the next level, so going from level
                        // 3 to 4 costs level 4's cost_amount of cost_type.
                        UpgradeConfig upgradeInfo2 = ak_GameData.Instance.GetUpgradeInfo(weaponInfo.type, weaponInfo.level + 1);
                        // The same shop redirect as buying applies when the balance of cost_type
                        // is too small.
                        if (upgradeInfo2.cost_amount > ak_GameData.Instance.GetItemConfig(upgradeInfo2.cost_type).count)
                        {
                            UnityEngine.Debug.Log("bucks/golds is not enough");
                            ShopType shopType2 = (!upgradeInfo2.cost_type.Equals("item02")) ? ShopType.Buck : ShopType.Gold;
                            Singleton<DoodleLegion>.Instance.UINext<ak_ShopState>(shopType2);
                            break;
                        }
                        else
                        {
                            // The level is raised and saved before the cost is taken, and the
                            // panels are redrawn afterwards so that they show the new level.
                            weaponInfo.level++;
                            ak_GameData.Instance.Update<WeaponInfo>(weaponInfo);
                            ak_GameData.Instance.UpdateItemConfig(upgradeInfo2.cost_type, -upgradeInfo2.cost_amount, true);
                            this.resetLeft();
                            this.resetRight();
                            // The particle effect needs the 3D stage holder, which Init adds only
                            // on these system levels.
                            if (SysInfoManager.IsSysLevelHighOrMid)
                            {
                                this.playUpgradeEffect();
                            }
                            if (this.currentType == UpgradeType.Arrow)
                            {
                                Singleton<FlurryLogger>.Instance.Arrow_Upgrade(weapondId);
                            }
                            else
                            {
                                Singleton<FlurryLogger>.Instance.Bow_Upgrade(weapondId);
                            }
                            break;
                        }
					}
				}
			}

	}

	/// <summary>
	/// Moves the equipped flag: clears it on the bow ak_GameData reports as equipped, sets it on
	/// newEquipedBow, saves both records and stores the id under "player_equiped_bow". The clear
	/// runs first so that only the new bow remains flagged.
	/// </summary>
	public static void equipBow(string newEquipedBow)
	{
		WeaponInfo equipedBowInfo = ak_GameData.Instance.GetEquipedBowInfo();
		equipedBowInfo.equipped = false;
		ak_GameData.Instance.Update<WeaponInfo>(equipedBowInfo);
		UnityEngine.Debug.Log(equipedBowInfo.id + "  " + equipedBowInfo.equipped);
		WeaponInfo weaponInfo = ak_GameData.Instance.GetWeaponInfo(newEquipedBow);
		weaponInfo.equipped = true;
		ak_GameData.Instance.Update<WeaponInfo>(weaponInfo);
		Singleton<GameContext>.Instance.SetKvPref<string>("player_equiped_bow", newEquipedBow);
	}

	/// <summary>
	/// Spawns the upgrade particle prefab over the stage models and removes it after 0.7 seconds.
	/// </summary>
	private void playUpgradeEffect()
	{
		GameObject effctGO = ak_ResourcesProvider.Instantiate<GameObject>("Prefabs/Effects/lizi_shengji");
		effctGO.layer = LayerMask.NameToLayer("Bow");
		// Only the root and its direct children are moved to the "Bow" layer; deeper descendants
		// keep their prefab layer.
		for (int i = 0; i < effctGO.transform.GetChildCount(); i++)
		{
			effctGO.transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer("Bow");
		}
		// Offset 0.3 up and 0.3 forward from the models' position.
		effctGO.transform.position = GetHolderByName("BowArrowStage").go.transform.Find("stage/Models").position + new Vector3(0f, 0.3f, 0.3f);
		SingletonScript<Handler>.Instance.HandleDelay(delegate
		{
			Object.Destroy(effctGO);
		}, 0.7f, false);
		SingletonScript<SoundManager>.Instance.PlayEffect("system_upgrade", true);
		UnityEngine.Debug.Log("广告  这里升级？");
		// Calls into the menu state after each upgrade effect.
		ak_MenuState.getInstance().loadInterAd4_5();
	}

	/// <summary>
	/// Switches currentType from the tab name and restyles both tabs; any name other than
	/// "upgrade_arrow" selects the bow page.
	/// </summary>
	private void switchPage(string page_name)
	{
		ak_NGUIPrefabHolder holder = GetHolderByName("WeaponPanel");
		bool isArrow = page_name.Equals("upgrade_arrow");
		bool isBow = page_name.Equals("upgrade_bow");
		UISprite bowSpr = holder.GetComponent<UISprite>("upgrade_tabs/upgrade_bow/upgrade_bow_yellow_bg");
		UISprite arrowSpr = holder.GetComponent<UISprite>("upgrade_tabs/upgrade_arrow/upgrade_bow_blue_bg");
		UILabel bowLabel = holder.GetComponent<UILabel>("upgrade_tabs/upgrade_bow/upgrade_bow");
		UILabel arrowLabel = holder.GetComponent<UILabel>("upgrade_tabs/upgrade_arrow/upgrade_arrow");
		currentType = (isArrow ? UpgradeType.Arrow : UpgradeType.Bow);
		// The active tab gets the yellow background and the dark label colour; the other gets blue
		// and white.
		this.setButtonSprite(bowSpr, (!isArrow) ? "bow_yellow_bg" : "bow_blue_bg");
		this.setButtonSprite(arrowSpr, (!isArrow) ? "bow_blue_bg" : "bow_yellow_bg");
		bowLabel.color = (isArrow ? Color.white : new Color(0.192f, 0.137f, 0f));
		arrowLabel.color = (!isArrow ? Color.white : new Color(0.192f, 0.137f, 0f));
		resetLeft();
		resetRight();
		// The arrow list is laid out on the first visit to that page only; the bow list is laid
		// out from Reset.
		if (isArrow && !arrowButtonInited)
		{
			SingletonScript<Handler>.Instance.StartCoroutine(initArrowButtonsC());
			arrowButtonInited = true;
		}
	}

	/// <summary>
	/// Runs each time the screen is entered: refreshes the top bar, points the bow selection at the
	/// equipped bow, redraws, and scrolls the bow list to that selection.
	/// </summary>
	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		((ak_TopbarHolder)GetHolderByName("common_topbar")).ResetView();

		List<WeaponInfo> weaponInfos = ak_GameData.Instance.SelectAll<WeaponInfo>();
		// Bow records start at index 4, so record i is bow button i - 4; if no bow is equipped the
		// previous selection stays.
		for (int i = 4; i < weaponInfos.Count; i++)
		{
			if (weaponInfos[i].equipped)
			{
				select_bow_btn = i - 4;
				break;
			}
		}
		GameObject uiItem = null;
		if (currentType == UpgradeType.Arrow)
		{
			uiItem = GetHolderByName("WeaponPanel").GetComponent<Transform>("arrow_buttons/" + "Grid/upgrade_btn0").gameObject;
		}
		else
		{
			uiItem = GetHolderByName("WeaponPanel").GetComponent<Transform>("bow_buttons/" + "Grid/upgrade_btn0").gameObject;
			var currentBow = Singleton<GameContext>.Instance.GetKvPref<string>("player_equiped_bow");
		}
		// Highlights the page's first button; refreshButtons, called from resetLeft, then sets the
		// highlight on the selected one.
		seleceButton(uiItem.transform, true);
		resetLeft();
		resetRight();

		// Stops the display camera rotation and blur while this screen is up.
		SingletonScript<ak_DisplaySceneCamreRot>.Instance.rotate = false;
		SingletonScript<ak_DisplaySceneCamreRot>.Instance.GetComponentInChildren<SimpleBlurEffect>().enabled = false;
		SimpleBlurEffect.setBlurActive(false);

		initBowButtons();
		SingletonScript<AkTutorialManager>.Instance.StartTutorial<UpgradeBowUp>();

		Singleton<FlurryLogger>.Instance.Upgrade_Open();

		// Waits 0.1 seconds and scrolls the bow list; scrollEffect adds its own 0.1 seconds, so
		// the spring starts about 0.2 seconds after Reset.
		SingletonScript<Handler>.Instance.HandleDelay(delegate
		{
			scrollEffect(false);
		}, 0.1f, false);
	}

	/// <summary>
	/// Starts the bow-list layout once; later Reset calls skip it until Init clears the flag.
	/// </summary>
	private void initBowButtons()
	{
		if (bowButtonInited)
		{
			return;
		}

		SingletonScript<Handler>.Instance.StartCoroutine(initBowButtonsC());
		bowButtonInited = true;
	}

	/// <summary>
	/// Waits three frames so the cloned buttons exist before the table is sorted and repositioned,
	/// then activates the list recursively on each of the next two frames.
	/// </summary>
	IEnumerator initArrowButtonsC()
	{
		yield return null;
		yield return null;
		yield return null;
		uiTable1.sorted = true;
		uiTable1.repositionNow = true;
		yield return null;
		uiTable1.gameObject.SetActiveRecursively(true);
		yield return null;
		uiTable1.gameObject.SetActiveRecursively(true);
	}

	/// <summary>
	/// Lays out the bow list like initArrowButtonsC, then computes the scroll start position.
	/// </summary>
	IEnumerator initBowButtonsC()
	{
		yield return null;
		yield return null;
		yield return null;
		uiTable2.sorted = true;
		uiTable2.repositionNow = true;
		yield return null;
		uiTable2.gameObject.SetActiveRecursively(true);
		yield return null;
		uiTable2.gameObject.SetActiveRecursively(true);
		// This first value is replaced two lines later.
		scrollviewStartPosX = (GetHolderByName("WeaponPanel").GetComponent<UIScrollView>("bow_buttons")).transform.localPosition.x + 4f;
		float uiAnchorX = (GetHolderByName("WeaponPanel").GetComponent<UIAnchor>("bow_buttons")).relativeOffset.x;
		float panelW = GetHolderByName("WeaponPanel").go.GetComponent<UIPanel>().width;
		// The start x is the panel width times the bow list's anchor offset plus 4; for example
		// width 960 and offset -0.15 give -140.
		scrollviewStartPosX = panelW * uiAnchorX + 4f;
	}


	/// <summary>
	/// Redraws the left side: power figures, level text, 3D models, the visible button list and the
	/// "new" badges on the tabs.
	/// </summary>
	private void resetLeft()
	{
		bool isArrow = currentType == UpgradeType.Arrow;
		ak_NGUIPrefabHolder holder = GetHolderByName("WeaponPanel");
		UILabel currPowerLabel = holder.GetComponent<UILabel>("upgrade_title/" + "upgrade_number");
		UILabel addPowerLabel = holder.GetComponent<UILabel>("upgrade_title/" + "upgrade_number_add");

		// Power is taken from the equipped bow and also stored under "player_power".
		int currPower = calcPower();
		currPowerLabel.text = currPower.ToString();
		Singleton<GameContext>.Instance.SetKvPref<int>("player_power", currPower);

		WeaponInfo currBowInfo = ak_GameData.Instance.GetEquipedBowInfo();
		WeaponInfo showingBowInfo = ak_GameData.Instance.GetWeaponInfo(getWeaponId(UpgradeType.Bow));
		// When the bow page shows a bow that is not equipped, the compare widget shows that bow's
		// power instead of an upgrade gain, red when it is not above the current power and green
		// when it is.
		if (!isArrow && currBowInfo.id != showingBowInfo.id)
		{
			holder.GetComponent<UIWidget>("upgrade_title/upgrade_change_equiped").gameObject.SetActiveRecursively(true);
			addPowerLabel.text = string.Empty;
			UILabel powLabel = holder.GetComponent<UILabel>("upgrade_title/upgrade_change_equiped/upgrade_number2");
			int pow = (int)ak_GameData.Instance.CalcPower(showingBowInfo);
			powLabel.text = pow.ToString();
			powLabel.color = (pow <= currPower ? Color.red : Color.green);
		}
		else
		{
			holder.GetComponent<UIWidget>("upgrade_title/upgrade_change_equiped").gameObject.SetActiveRecursively(false);
			// Otherwise the gain from upgrading the shown weapon is shown: with current 120 and
			// next 135 the label reads "+15"; zero or negative gains leave it empty.
			int nextPower = calcNextPower();
			int addPower = nextPower - currPower;
			addPowerLabel.text = (addPower <= 0 ? string.Empty : string.Format("+{0}", addPower));
		}

		WeaponInfo weaponInfo = ak_GameData.Instance.GetWeaponInfo(getWeaponId(currentType));
		UILabel label = holder.GetComponent<UILabel>("upgrade_title/upgrade_level");
		// Level reads like "LV. 3/10"; a locked weapon hides it and shows the lock sprite.
		label.text = string.Format("LV. {0}/{1}", weaponInfo.level, weaponInfo.max_level);
		label.enabled = !weaponInfo.locked;
		holder.GetComponent<UISprite>("upgrade_title/upgrade_locked").enabled = weaponInfo.locked;

		if (SysInfoManager.IsSysLevelHighOrMid)
		{
			SingletonScript<ak_DisplayModels>.Instance.BowModel.gameObject.SetActiveRecursively(!isArrow);
			SingletonScript<ak_DisplayModels>.Instance.ArrowModelsRoot.gameObject.SetActiveRecursively(isArrow);
			if (isArrow)
			{
				// On the arrow page the models show the selected arrow; on the bow page the bow
				// model gets the shown bow's material.
				SingletonScript<ak_DisplayModels>.Instance.ShowSelectedArrow(select_arrow_btn);
			}
			else
			{
				ak_WeaponUpgradeState.SetBowTex(weaponInfo, SingletonScript<ak_DisplayModels>.Instance.BowModel.FindChild("gongjian-zhuti"));
			}
		}

		// Only the current page's button list stays active.
		holder.GetComponent<Transform>("arrow_buttons").gameObject.SetActiveRecursively(isArrow);
		holder.GetComponent<Transform>("bow_buttons").gameObject.SetActiveRecursively(!isArrow);
		refreshButtons(currentType);

		UISprite bowNew = holder.GetComponent<UISprite>("upgrade_tabs/upgrade_bow/upgrade_new");
		UISprite arrowNew = holder.GetComponent<UISprite>("upgrade_tabs/upgrade_arrow/upgrade_new");
		bowNew.enabled = ak_GameData.Instance.IsBowUpgradeAvailable();
		arrowNew.enabled = ak_GameData.Instance.IsArrowUpgradeAvailable();
	}

	/// <summary>
	/// Updates every button in a list: highlight, divider line and the new, locked and equipped
	/// badges.
	/// </summary>
	private void refreshButtons(UpgradeType upgradeType)
	{
		string transformUrl = upgradeType == UpgradeType.Arrow
		                      ? "arrow_buttons/Grid"
			                  : "bow_buttons/Grid";
		Transform btnRoot = GetHolderByName("WeaponPanel").GetComponent<Transform>(transformUrl);
		for (int i = 0; i < btnRoot.transform.childCount; i++)
		{
			Transform btn = btnRoot.transform.GetChild(i);
			// The index comes from the name suffix set in Init, so "upgrade_btn0" is 0 and
			// "upgrade_btn03" is 3.
			int btn_index = int.Parse(btn.name.Substring(11));
			if (upgradeType == UpgradeType.Arrow)
			{
				seleceButton(btn, btn_index == select_arrow_btn);
				// The divider line of the button just before the selected one is hidden, for
				// example selecting 3 hides button 2's line; with 0 selected all lines show.
				bool isVisible = select_arrow_btn == 0 || btn_index != select_arrow_btn - 1;
				GetComponent<UISprite>(btn.gameObject, "upgrade_LINE").enabled = isVisible;
			}
			else
			{
				seleceButton(btn, btn_index == select_bow_btn);
				bool isVisible = select_bow_btn == 0 || btn_index != select_bow_btn - 1;
				GetComponent<UISprite>(btn.gameObject, "upgrade_LINE").enabled = isVisible;
			}
			WeaponInfo weaponInfo = ak_GameData.Instance.GetWeaponInfo(getWeaponId(upgradeType, btn_index));
			GetComponent<UISprite>(btn.gameObject, "upgrade_new").enabled = weaponInfo.IsUpgradeAvailable();
			GetComponent<UISprite>(btn.gameObject, "upgrade_locked").enabled = weaponInfo.locked;
			// Only bows carry an equipped badge.
			if (upgradeType == UpgradeType.Bow)
			{
				GetComponent<UISprite>(btn.gameObject, "upgrade_equiped").enabled = weaponInfo.equipped;
			}
		}
	}

	/// <summary>
	/// Springs a list so the selected button comes into view, reading the selection and button
	/// count when called and the sizes 0.1 seconds later.
	/// </summary>
	private void scrollEffect(bool isArrowPage)
	{
		Transform grid = null;
		UIScrollView sv = null;
		if (isArrowPage)
		{
			grid = GetHolderByName("WeaponPanel").GetComponent<Transform>("arrow_buttons/Grid");
			sv = GetHolderByName("WeaponPanel").GetComponent<UIScrollView>("arrow_buttons");
		}
		else
		{
			grid = GetHolderByName("WeaponPanel").GetComponent<Transform>("bow_buttons/" + "Grid");
			sv = GetHolderByName("WeaponPanel").GetComponent<UIScrollView>("bow_buttons");
		}

		int curr_select_index = isArrowPage ? select_arrow_btn : select_bow_btn;
		int btn_count = grid.transform.childCount;

		SingletonScript<Handler>.Instance.HandleDelay(delegate
		{
			Vector4 clipr = sv.panel.baseClipRegion;
			float itemW = grid.transform.GetChild(0).GetComponent<UIWidget>().width;
			float sv_lp_x, targetX;
			sv_lp_x = sv.transform.localPosition.x;
			// Starts from the position that scrolls the selected button to the left edge, for
			// example start -140, width 100 and index 2 give -340.
			targetX = scrollviewStartPosX - curr_select_index * itemW;

			if (curr_select_index != 0)
			{
				// For buttons well before the end, a half-width shift leaves part of the previous
				// button visible, so the example becomes -290.
				if (curr_select_index < btn_count - 3)
				{
					targetX += itemW / 2.0f;
				}
				// The third button from the end stops where four buttons before it have scrolled
				// by, less half a width.
				if (curr_select_index == btn_count - 3)
				{
					targetX = scrollviewStartPosX - (btn_count - 4) * itemW - itemW / 2.0f;
				}
				else if (curr_select_index > btn_count - 3)
				{
					// Near the end the list is clamped so the last button meets the clip's right
					// edge; baseClipRegion.z is the clip width, so count 8, width 100, clip 400
					// and start -140 give -544.
					targetX = scrollviewStartPosX - (btn_count - (clipr.z / itemW)) * itemW - 4;
				}
			}
			// SpringPanel eases the scroll view towards the target with strength 9.
			SpringPanel.Begin(sv.gameObject, new Vector3(targetX, sv.transform.localPosition.y, 0f), 9f);
		}, 0.1f, false);
	}

	/// <summary>
	/// Redraws the right side: buy, equip, upgrade and max-level blocks, then the stat panel for
	/// the current page.
	/// </summary>
	private void resetRight()
	{
		string weaponId = getWeaponId(currentType);
		WeaponInfo weaponInfo = ak_GameData.Instance.GetWeaponInfo(weaponId);
		bool isArrow = currentType == UpgradeType.Arrow;

		ak_NGUIPrefabHolder holder = GetHolderByName("WeaponPanel");

		Transform startRoot = holder.GetComponent<Transform>("upgrade_right/upgrade_start");
		UILabel startLabel = holder.GetComponent<UILabel>("upgrade_right/upgrade_start/upgrade_unlock");
		// The buy block appears only for locked bows; an unlock_level of 0 means the bow is bought
		// rather than reached by level, so the alternative text is hidden.
		startRoot.gameObject.SetActiveRecursively(!isArrow && weaponInfo.locked);
		if (weaponInfo.unlock_level == 0)
		{
			startLabel.text = "BUY IT NOW";
			holder.GetComponent<UILabel>("upgrade_right/upgrade_start/upgrade_or").
				gameObject.SetActiveRecursively(false);
		}
		else
		{
			startLabel.text = string.Format("LV.{0} TO UNLOCK", weaponInfo.unlock_level);
		}

		Transform blueRoot = holder.GetComponent<Transform>("upgrade_right/upgrade_blue");
		// The equip block shows only for unlocked bows; for the equipped bow it turns grey, reads
		// "EQUIPED" and its collider is turned off so it cannot be pressed.
		if (!isArrow && !weaponInfo.locked)
		{
			blueRoot.gameObject.SetActiveRecursively(true);
			string blueSptName = weaponInfo.equipped ? "upgrade_grye" : "upgrade_blue";
			UISprite blueSpr = holder.GetComponent<UISprite>("upgrade_right/upgrade_blue/upgrade_blue");
			this.setButtonSprite(blueSpr, blueSptName);

			UILabel blueLabel = holder.GetComponent<UILabel>("upgrade_right/upgrade_blue/upgrade_equip");
			blueLabel.text = weaponInfo.equipped ? "EQUIPED" : "EQUIP";
			blueLabel.color = (weaponInfo.equipped ? Color.yellow : Color.white);

			blueSpr.GetComponent<Collider>().enabled = !weaponInfo.equipped;
		}
		else
		{
			blueRoot.gameObject.SetActiveRecursively(false);
		}

		Transform upgradeRoot = holder.GetComponent<Transform>("upgrade_right/upgrade_upgrade");
		Transform maxlevelRoot = holder.GetComponent<Transform>("upgrade_right/upgrade_maxlevel");
		// The upgrade block needs an unlocked weapon below max_level, the max-level block one
		// exactly at max_level.
		upgradeRoot.gameObject.SetActiveRecursively(!weaponInfo.locked && weaponInfo.level < weaponInfo.max_level);
		maxlevelRoot.gameObject.SetActiveRecursively(!weaponInfo.locked && weaponInfo.level == weaponInfo.max_level);
		// Cost and currency icon come from the next level's upgrade config, so they are filled
		// only while a next level exists.
		if (weaponInfo.level < weaponInfo.max_level)
		{
			UpgradeConfig upgradeInfo2 = ak_GameData.Instance.GetUpgradeInfo(weaponInfo.type, weaponInfo.level + 1);
			GetComponent<UILabel>(upgradeRoot.gameObject, "upgrade_num").text = upgradeInfo2.cost_amount.ToString();
			UISprite sprite = holder.GetComponent<UISprite>("upgrade_right/upgrade_upgrade/upgrade_money_icon");
			ItemConfig itemConfig = ak_GameData.Instance.GetItemConfig(upgradeInfo2.cost_type);
			ak_NGUIResHelper.SetIcon(sprite, itemConfig.icon);
		}
		holder.GetComponent<Transform>("upgrade_right/arrowUpgrade_right").gameObject.SetActiveRecursively(isArrow);

		if (currentType == UpgradeType.Arrow)
		{
			resetArrowRight(weaponInfo);
		}
		else if (currentType == UpgradeType.Bow)
		{
			resetBowRight(weaponInfo);
		}
	}

	/// <summary>
	/// Reuses the bow parameter rows: the attack row shows arrow_atk and the speed row shows the
	/// selected arrow's extra stat, for example arrow 2 shows div_num with the split icon and
	/// caption "TARGET".
	/// </summary>
	private void resetArrowRight(WeaponInfo weaponInfo)
	{
		string fieldNameLeft = arrowFileds[0];
		string fieldNameRight = arrowFileds[1 + select_arrow_btn];

		ak_NGUIPrefabHolder holder = GetHolderByName("WeaponPanel");
		Transform root = holder.GetComponent<Transform>("upgrade_right/upgrade_paramenter_panel");
		setProperty(GetComponent<Transform>(root.gameObject, "upgrade_base_atk"), weaponInfo, fieldNameLeft);
		setProperty(GetComponent<Transform>(root.gameObject, "upgrade_speed"), weaponInfo, fieldNameRight);
		UISprite speedIcon = GetComponent<UISprite>(root.gameObject, "upgrade_speed/upgrade_bowspeed_icon");
		speedIcon.spriteName = arrowFiledIcon[1 + select_arrow_btn];
		UILabel speedLabel = GetComponent<UILabel>(root.gameObject, "upgrade_speed/upgrade_speed");
		speedLabel.text = arrowFiledName[1 + select_arrow_btn];

		UILabel nameLabel = holder.GetComponent<UILabel>("upgrade_right/" + "arrowUpgrade_right/arrowUpgrade_title");
		nameLabel.text = string.Format("{0}", weaponInfo.name);
		UILabel infoLabel = holder.GetComponent<UILabel>("upgrade_right/" + "arrowUpgrade_right/arrowUpgrade_info");
		infoLabel.text = weaponInfo.description;

		// The stability and convergent rows have no arrow meaning and are hidden; resetBowRight
		// turns them back on.
		GetComponent<Transform>(root.gameObject, string.Format("upgrade_{0}", bowFileds[2])).gameObject.SetActiveRecursively(false);
		GetComponent<Transform>(root.gameObject, string.Format("upgrade_{0}", bowFileds[3])).gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Fills all four bow rows, reactivating any that the arrow page hid, and restores the speed
	/// row's icon and caption.
	/// </summary>
	private void resetBowRight(WeaponInfo weaponInfo)
	{
		ak_NGUIPrefabHolder holder = GetHolderByName("WeaponPanel");
		Transform root = holder.GetComponent<Transform>("upgrade_right/upgrade_paramenter_panel");

		for (int i = 0; i < bowFileds.Count; i++)
		{
			string btnName = string.Format("upgrade_{0}", bowFileds[i]);
			Transform upgBtnRoot = GetComponent<Transform>(root.gameObject, btnName);
			if (!upgBtnRoot.gameObject.active)
			{
				upgBtnRoot.gameObject.SetActiveRecursively(true);
			}
			setProperty(upgBtnRoot, weaponInfo, bowFileds[i]);
		}
		UISprite speedIcon = GetComponent<UISprite>(root.gameObject, "upgrade_speed/upgrade_bowspeed_icon");
		speedIcon.spriteName = bowFiledIcon[1];
		UILabel speedLabel = GetComponent<UILabel>(root.gameObject, "upgrade_speed/upgrade_speed");
		// The caption becomes "SPEED".
		speedLabel.text = bowFileds[1].ToUpper();

		UISprite startBtnIcon = holder.GetComponent<UISprite>("upgrade_right/upgrade_start/upgrade_start/upgrade_gold_icon");
		UILabel startBtnLabel = holder.GetComponent<UILabel>("upgrade_right/upgrade_start/upgrade_start/upgrade_num");
		// Buy price and currency icon come from the item config keyed by the weapon id; without
		// one the buy button keeps its earlier text.
		ItemConfig itemConfig = ak_GameData.Instance.GetItemConfig(weaponInfo.id);
		if (itemConfig != null)
		{
			startBtnLabel.text = itemConfig.price2_count.ToString();
			ItemConfig money = ak_GameData.Instance.GetItemConfig(itemConfig.price2);
			ak_NGUIResHelper.SetIcon(startBtnIcon, money.icon);
		}
	}

	/// <summary>
	/// Fills one stat row: the current value as text and bar, a lighter preview bar and text for
	/// the next level, and a marker bar for the value at max_level.
	/// </summary>
	private void setProperty(Transform root, WeaponInfo weaponInfo, string fieldName)
	{
		string header = "upgrade_";
		UpgradeConfig upgradeInfo1 = ak_GameData.Instance.GetUpgradeInfo(ak_GameData.GetUpgradeId(weaponInfo));
		UILabel label = root.FindChild(header + "num").GetComponent<UILabel>();
		UISprite progress = GetComponent<UISprite>(root.gameObject, string.Format("{0}progress/{1}bowspeed_filled", header, header));
		// The value is read from the current level's upgrade config field named fieldName.
		float fieldValue = (float)ClassHelper.GetValue<UpgradeConfig>(upgradeInfo1, fieldName);
		label.text = propertyFormat(fieldName, fieldValue);
		progress.fillAmount = displayValue(fieldName, fieldValue) / propertyMaxDict[fieldName];

		UILabel label2 = root.FindChild(header + "upnumber").GetComponent<UILabel>();
		UISprite progress2 = GetComponent<UISprite>(root.gameObject, string.Format("{0}progress/{1}bowspeed_lightfilled", header, header));
		// The next-level preview and up arrow show only when the weapon is unlocked and can still
		// level up.
		bool visible = !weaponInfo.locked && weaponInfo.level < weaponInfo.max_level ;
		label2.gameObject.SetActiveRecursively(visible);
		progress2.gameObject.SetActiveRecursively(visible);
		UISprite arrowLabel = GetComponent<UISprite>(root.gameObject, string.Format("{0}img_up", header));
		arrowLabel.gameObject.SetActiveRecursively(visible);
		if (visible)
		{
			UpgradeConfig upgradeInfo2 =
				ak_GameData.Instance.GetUpgradeInfo(ak_GameData.GetUpgradeId(weaponInfo.type, weaponInfo.level + 1));
			fieldValue = (float)ClassHelper.GetValue<UpgradeConfig>(upgradeInfo2, fieldName);
			label2.text = propertyFormat(fieldName, fieldValue);
			progress2.fillAmount = displayValue(fieldName, fieldValue) / propertyMaxDict[fieldName];
		}

		UpgradeConfig upgradeInfo3 =
			ak_GameData.Instance.GetUpgradeInfo(weaponInfo.type, weaponInfo.max_level);
		fieldValue = (float)ClassHelper.GetValue<UpgradeConfig>(upgradeInfo3, fieldName);
		// The max-level fill uses the same conversion, so the three bars share one scale per
		// field.
		float prg_max = displayValue(fieldName, fieldValue) / propertyMaxDict[fieldName];
		UISprite progress_max = GetComponent<UISprite>(root.gameObject, "upgrade_progress/upgrade_prop_max");
		progress_max.fillAmount = prg_max;
	}

	/// <summary>
	/// Turns a raw config value into the number the bar scale expects; names without a case, such
	/// as arrow_atk and div_num, pass through unchanged.
	/// </summary>
	private float displayValue(string fieldName, float value)
	{
		float result = value;
		if (fieldName != null)
		{
			if (ak_WeaponUpgradeState.displayValueMap == null)
			{
				ak_WeaponUpgradeState.displayValueMap = new Dictionary<string, int>(6)
				{
					{
						"base_atk",
						0
					},
					{
						"speed",
						1
					},
					{
						"stability",
						2
					},
					{
						"convergent",
						3
					},
					{
						"normal_crt",
						4
					},
					{
						"ex_rng",
						5
					}
				};
			}
            int field;
            if (ak_WeaponUpgradeState.displayValueMap.TryGetValue(fieldName, out field))
			{
				switch (field)
				{
				case 0:
					// Attack is scaled by 100 less 50 and truncated, so 1.5 gives 100, which fills
					// 100/250 = 0.4 of the bar.
					result = (float)((int)(value * 100f - 50f));
					return result;
				case 1:
					// Speed is scaled by 100 less 70, so 1.2 gives 50.
					result = (float)((int)(value * 100f - 70f));
					return result;
				case 2:
					// Stability and convergent use the inverse, so smaller values show higher: 0.5
					// gives 200 - 70 = 130.
					result = (float)((int)(1f / value * 100f - 70f));
					return result;
				case 3:
					result = (float)((int)(1f / value * 100f - 70f));
					return result;
				case 4:
					// Critical is shown as a percentage, so 0.1 gives 10, a fill of 10/25 = 0.4.
					result = 100f * value;
					return result;
				case 5:
					// Range is scaled by 10, so 1.5 gives 15, a full bar.
					result = (float)((int)(value * 10f));
					return result;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Formats a value for the row labels with the same scaling as displayValue but without the
	/// offsets, so attack 1.5 reads "150" while its bar uses 100.
	/// </summary>
	private string propertyFormat(string fieldName, float value)
	{
		// Names without a case, such as arrow_atk and div_num, show the raw value.
		string result = value.ToString();
		if (fieldName != null)
		{
			if (ak_WeaponUpgradeState.propertyFormatMap == null)
			{
				ak_WeaponUpgradeState.propertyFormatMap = new Dictionary<string, int>(6)
				{
					{
						"base_atk",
						0
					},
					{
						"speed",
						1
					},
					{
						"stability",
						2
					},
					{
						"convergent",
						3
					},
					{
						"normal_crt",
						4
					},
					{
						"ex_rng",
						5
					}
				};
			}
            int field;
            if (ak_WeaponUpgradeState.propertyFormatMap.TryGetValue(fieldName, out field))
			{
				switch (field)
				{
				case 0:
					result = ((int)(value * 100f)).ToString();
					return result;
				case 1:
					result = ((int)(value * 100f)).ToString();
					return result;
				case 2:
					result = ((int)(1f / value * 100f)).ToString();
					return result;
				case 3:
					result = ((int)(1f / value * 100f)).ToString();
					return result;
				case 4:
					// Critical gets a percent sign, so 0.1 reads about "10%".
					result = string.Format("{0}%", 100f * value);
					return result;
				case 5:
					result = ((int)(value * 10f)).ToString();
					return result;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Replays the right panel's anchor tween from its start and waits its duration plus one frame.
	/// </summary>
	IEnumerator selectWeaponEffectC()
	{
		GameObject go = GetHolderByName("WeaponPanel").GetGameObject("upgrade_right");
		TweenAnchor ta = go.GetComponent<TweenAnchor>();
		ta.ResetToBeginning();
		ta.enabled = true;
		ta.PlayForward();

		yield return new WaitForSeconds(ta.duration);
		yield return null;
	}

	/// <summary>
	/// A selected button gets a grey label and its highlight background; others get a white label
	/// and no background.
	/// </summary>
	private void seleceButton(Transform btn, bool select)
	{
		GetComponent<UILabel>(btn.gameObject, "upgrade_bowname").color = (!select ? Color.white : new Color(0.56f, 0.56f, 0.56f));
		GetComponent<UISprite>(btn.gameObject, "upgrade_bowblue/upgrade_bow1_bg").enabled = select;
	}

	/// <summary>
	/// Puts the weapon's bow material on every renderer under body; sharedMaterial swaps the
	/// material reference without making per-renderer copies. A null body leaves everything
	/// unchanged.
	/// </summary>
	public static void SetBowTex(WeaponInfo weaponInfo, Transform body)
	{
		if (body != null)
		{
			Material newMat = SingletonScript<ak_TextureFinder>.Instance.GetBowMat(weaponInfo.material);
			Renderer[] renderers = body.GetComponentsInChildren<Renderer>();
			for (int i = 0; i < renderers.Length; i++)
			{
				Renderer renderer = renderers[i];
				renderer.sharedMaterial = newMat;
			}
		}
	}

	/// <summary>
	/// Builds the id of the selected weapon, using the selected index of currentType.
	/// </summary>
	private string getWeaponId(UpgradeType upgradeType)
	{
		int index = (currentType == UpgradeType.Arrow ? select_arrow_btn : select_bow_btn);
		return getWeaponId(currentType, index);
	}

	/// <summary>
	/// Ids are "P_weapon_" plus a two-digit number: arrows start at 1 and bows at 5 by currentType,
	/// so bow index 2 gives "P_weapon_07".
	/// </summary>
	private string getWeaponId(UpgradeType upgradeType, int index)
	{
		int indexOffset = (currentType == UpgradeType.Arrow ? 1 : 5);
		string weaponId = string.Format("P_weapon_{0}", (indexOffset + index).ToString("D2"));
		return weaponId;
	}

	/// <summary>
	/// Power is always computed from the equipped bow, whichever page is open.
	/// </summary>
	private int calcPower()
	{
		WeaponInfo weaponInfo = ak_GameData.Instance.GetEquipedBowInfo();
		return (int)ak_GameData.Instance.CalcPower(weaponInfo);
	}

	/// <summary>
	/// Power after one more level of the upgraded weapon: the list holds the equipped bow and the
	/// four arrows, and the matching flag marks the one upgraded.
	/// </summary>
	private int calcNextPower()
	{
		List<WeaponInfo> weaponInfoList = new List<WeaponInfo>
		{
			{
				ak_GameData.Instance.GetEquipedBowInfo()
			},
			{
				ak_GameData.Instance.GetWeaponInfo("P_weapon_01")
			},
			{
				ak_GameData.Instance.GetWeaponInfo("P_weapon_02")
			},
			{
				ak_GameData.Instance.GetWeaponInfo("P_weapon_03")
			},
			{
				ak_GameData.Instance.GetWeaponInfo("P_weapon_04")
			}
		};
		bool is_arrow = currentType == UpgradeType.Arrow;
		// On the bow page only the equipped bow is flagged; on the arrow page only the selected
		// arrow, for example arrow 2 flags entry 3.
		List<bool> upgradedFlags = new List<bool>
		{
			{
				this.currentType == UpgradeType.Bow
			},
			{
				is_arrow && this.select_arrow_btn == 0
			},
			{
				is_arrow && this.select_arrow_btn == 1
			},
			{
				is_arrow && this.select_arrow_btn == 2
			},
			{
				is_arrow && this.select_arrow_btn == 3
			}
		};
		return (int)ak_GameData.Instance.CalcPower(weaponInfoList, upgradedFlags);
	}

    public override IUIState LastState
    {
        get
        {
            // When this screen was entered from the loading state, going back leads to the menu
            // state instead.
            if (base.LastState is ak_LoadingState)
            {
                return SingletonScript<ak_NGUIManager>.Instance.GetState(typeof(ak_MenuState).Name);
            }
            return base.LastState;
        }
        set
        {
            base.LastState = value;
        }
    }
}
