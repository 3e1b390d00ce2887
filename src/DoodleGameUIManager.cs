/*
 * Builds a string-keyed table of eight UI state objects, has each prepare itself when the
 * component starts, and hands an Escape key release to Last with a null argument.
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.UI;

public class DoodleGameUIManager: AbsUIManager<DoodleGameUIManager>
{
	public static string STATE_MAIN = "STATE_MAIN";
	public static string STATE_LEVEL = "STATE_LEVEL";
	public static string STATE_SPECIALOFFER = "STATE_SPECIALOFFER";
	public static string STATE_COIN = "STATE_COIN";
	public static string STATE_DAILY = "STATE_DAILY";
	public static string STATE_UPGRADE = "STATE_UPGRADE";
	public static string STATE_SHOP = "STATE_SHOP";
	public static string STATE_SETTING = "STATE_SETTING";
	
	
	
	
	// Use this for initialization
	public void Start()
	{
		Prepare();
	}

	public override void Init()
	{
		// Init must run before Start, since Prepare walks this dictionary and would throw on a
		// null one; assigning by key replaces any earlier entry.
		uiStates = new Dictionary<string, IUIState>();
		
		uiStates[STATE_MAIN] = new MainState();
		uiStates[STATE_LEVEL] = new LevelState();
		uiStates[STATE_SPECIALOFFER] = new SpecialofferState();
		uiStates[STATE_COIN] = new CoinState();
		uiStates[STATE_DAILY] = new DailyState();
		uiStates[STATE_UPGRADE] = new UpgradeState();
		uiStates[STATE_SHOP] = new ShopState();
		uiStates[STATE_SETTING] = new SettingState();
	}
	public void Prepare()
	{
		
		foreach (var state in uiStates.Values)
		{
			state.Prepare();
		}
		
	}
	public override void Update()
	{
		// GetKeyUp is true only on the frame Escape is released, so holding the key calls Last
		// once.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Debug.Log("hahahaa--DoodleGameUIManager");
			Last(null);
		}
	}
}
