/*
 * Runs a seven-day login reward dialog. Init loads the seven reward records in day order, Reset
 * redraws every day button from them, and a click on a day button goes to claimDaily, which checks
 * the network flag, the claimed flag and GameContext.dailycount before it marks the day, grants
 * the item and opens the collection dialog. The static ShouldShowDaily advances dailycount once a
 * full day has passed since the last check, wrapping back to 1 and clearing claimed states after
 * day seven. Update polls the network every half second while this dialog is current, and
 * claimDaily reads the resulting isNetworkOk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.UI;
using jalriNor.Unity;

public class ak_DailyState : ak_NGUIDialogState
{
	/// <summary>
	/// Number of reward slots: Init loads this many records, Reset refreshes this many buttons, and
	/// ShouldShowDaily wraps dailycount once it would pass this value.
	/// </summary>
	public const int TotalDailyCount = 7;
	
	/// <summary>
	/// Index 0 holds day 1. Init fills it, and claimDaily and refreshButton read it by zero-based
	/// index.
	/// </summary>
	private List<DailyRewardInfo> dailys;
	
	/// <summary>
	/// Taken from the first Reset message; when set, PopOut goes on to call showLtoOnce.
	/// </summary>
	private bool autoPushIn;
	
	public override void Init ()
	{
		AddHolder(new ak_NGUIPrefabHolder("DailyPanel"));
		AddHolder(new ak_NGUIPrefabHolder("MaskPanel"));
		// Puts the mask one depth below the dialog panel so it draws behind the dialog.
		GetHolderByName("MaskPanel").go.GetComponent<UIPanel>().depth = GetHolderByName("DailyPanel").go.GetComponent<UIPanel>().depth - 1;
		
		dailys = new List<DailyRewardInfo>();
		for(int i = 1; i <= TotalDailyCount; i++)
		{
			// D2 pads the day number, so i = 3 gives "DailyRewardInfo_03".
			string key = string.Format("DailyRewardInfo_{0}", i.ToString("D2"));
			DailyRewardInfo dailyRewardInfo = ak_GameData.Instance.GetDailyRewardInfo(key);
			dailys.Add(dailyRewardInfo);
		}
		// Added here and removed in Destroy; the two calls must stay paired, or Update keeps
		// running after teardown.
		SingletonScript<Handler>.Instance.AddUpdateAction(Update);
	}

	public override void Destroy ()
	{
		base.Destroy ();
		SingletonScript<Handler>.Instance.RemoveUpdateAction(Update);
	}
	
	public override void OnClick (GameObject go, object obj)
	{
		base.OnClick (go, obj);
		
		switch(go.name)
		{
		case "7days_close":
			Singleton<DoodleLegion>.Instance.UILast();
			SingletonScript<SoundManager>.Instance.PlayEffect("system_button");
			break;
		case "7days_daily":
			Transform dailyBtn = go.transform.parent;
			// Drops the nine characters of "7days_day" from the parent's name, so "7days_day5"
			// gives 5 and then index 4.
			int i = int.Parse(dailyBtn.name.Substring(9));
			claimDaily(dailyBtn.gameObject, i - 1);
			break;
		}
	}
	
	public override IEnumerator PushOut (IUIState state, params object[] messages)
	{
		DoodlePlatform.HideFeatureview();
		return base.PushOut (state, messages);
	}
	
	public override IEnumerator PopOut (IUIState state, params object[] messages)
	{
		// Runs before base PopOut, while autoPushIn still holds the value from the last Reset.
		checkLto();
		DoodlePlatform.HideFeatureview();
		return base.PopOut (state, messages);
	}
	
	public override void Reset (params object[] messages)
	{
		base.Reset (messages);
		
		// If a first message is present it must be a bool, or the cast throws. With no messages,
		// the previous value stays.
		if(messages.Length > 0)
		{
			autoPushIn = (bool)messages[0];
		}
		
		ak_NGUIPrefabHolder holder = GetHolderByName("DailyPanel");
		
		for(int i = 0; i < TotalDailyCount; i ++)
		{
			// Child names count from 1 while i counts from 0.
			GameObject dailyBtn = holder.GetComponent<Transform>(string.Format("7days_day/7days_day{0}", i + 1)).gameObject;
			refreshButton(dailyBtn, i);
		}
		
		DoodlePlatform.ShowFeatureviewRect(DoodlePlatform.LAND_BOTTOM);
		
		// Log!
		Singleton<FlurryLogger>.Instance.DailyBonus_Open();
	}
	
	private void claimDaily(GameObject btn, int i)
	{
		// Claim gates run in order: network up, not already claimed, and the slot must be one of
		// the days reached so far (slots below dailycount).
		DailyRewardInfo info = dailys[i];
		
		if(!isNetworkOk)
		{
			return;
		}
		
		if(info.claimed)
		{
			return;
		}
		
		Debug.Log("can not claim yet   签到------dailycount-----> "+ Singleton<GameContext>.Instance.dailycount);
		// dailycount is the number of days reached. With dailycount 3, indices 0 to 2 can be
		// claimed and index 3 returns here.
		if(i >= Singleton<GameContext>.Instance.dailycount)
		{
			return;
		}
		
		// The record is marked and saved before the reward is granted, so a second click stops at
		// the claimed check.
		info.claimed = true;
		ak_GameData.Instance.Update(info);
		
		
		refreshButton(btn, i);
		
		
		ItemConfig itemInfo = ak_GameData.Instance.GetItemConfig(dailys[i].reward_id);
		
		ak_RewardAdpter reward = null;
		
		// For a weapon reward, a count of 0 unlocks the weapon and shows the first reward.
		// Otherwise the second reward (reward_id2, reward_count2) is granted and shown instead.
		if(itemInfo.id.Contains("P_weapon"))
		{
			if(itemInfo.count == 0)
			{
				ak_GameData.Instance.UnlockWeapon(itemInfo.id);	
				reward = new ak_RewardAdpter(info.reward_id, info.icon, info.reward_count);
			}
			else 
			{
				ItemConfig itemConfigSecond = ak_GameData.Instance.GetItemConfig(dailys[i].reward_id2);
				ak_GameData.Instance.UpdateItemConfig(itemConfigSecond.id, dailys[i].reward_count2);
				reward = new ak_RewardAdpter(info.reward_id2, info.icon2, info.reward_count2);
				
			}
		}
		else 
		{
			ak_GameData.Instance.UpdateItemConfig(itemInfo.id, dailys[i].reward_count);		
			
			reward = new ak_RewardAdpter(info.reward_id, info.icon, info.reward_count);
		}
		
		SingletonScript<ak_NGUIManager>.Instance.Next(typeof(ak_CollectionDialog).Name, false, reward);
		
		SingletonScript<SoundManager>.Instance.PlayEffect("system_getBonus", true);
	}
	
	private void refreshButton(GameObject btn, int i)
	{
		// Index of the latest day reached: dailycount 3 gives 2.
		int lastClaimed = Singleton<GameContext>.Instance.dailycount - 1;
		
		ItemConfig itemInfo = ak_GameData.Instance.GetItemConfig(dailys[i].reward_id);
		
		GetComponent<UILabel>(btn, "7days_day").text = dailys[i].name;
		
		UISprite di = GetComponent<UISprite>(btn, "7days_daily_di2");
		di.enabled = dailys[i].claimed;
		
		// A day can be claimed when it has been reached and not yet claimed. This flag drives the
		// glow, particles, rotation and base alpha below.
		bool couldClaim = i <= lastClaimed && !dailys[i].claimed;
		GetComponent<UISprite>(btn.gameObject, "7days_daily_light").enabled = couldClaim;
		GetComponent<UISprite>(btn.gameObject, "7days_yes").enabled = dailys[i].claimed;
		
		Color color = Color.white;
		if(couldClaim)
		{
			// Makes the base sprite almost fully transparent while the day can be claimed.
			color.a = 0.008f;
			if(SysInfoManager.IsSysLevelHighOrMid)
			{
				GetGameObject(btn.gameObject, "7days_lizi").gameObject.SetActiveRecursively(true);
			}
			GetComponent<ak_ArrowRotation>(btn.gameObject, "7days_img_light").enabled = true;
			GetGameObject(btn.gameObject, "7days_img_light/7days_img_light").SetActiveRecursively(true);
		}
		else 
		{
			GetGameObject(btn.gameObject, "7days_lizi").SetActiveRecursively(false);
			GetComponent<ak_ArrowRotation>(btn.gameObject, "7days_img_light").enabled = false;
			GetGameObject(btn.gameObject, "7days_img_light/7days_img_light").SetActiveRecursively(false);
		}
		GetComponent<UISprite>(btn.gameObject, "7days_daily").color = color;
		
		
		UILabel labelProduct = GetComponent<UILabel>(btn, "7days_num");
		UISprite spriteIcon = GetComponent<UISprite>(btn, "7days_icon");
		
		if(itemInfo.id.Contains("P_weapon"))
		{
			ak_NGUIResHelper.SetIcon(spriteIcon, dailys[i].icon);
			// Weapon icons are stretched to 0.82 of the relative width.
			spriteIcon.GetComponent<UIStretch>().relativeSize.x = 0.82f;
			
			WeaponInfo weaponInfo = ak_GameData.Instance.GetWeaponInfo(itemInfo.id);
			labelProduct.text = weaponInfo.name;
		}
		else 
		{
			ak_NGUIResHelper.SetIcon(spriteIcon, dailys[i].icon);
			// For example, reward_count 50 shows "x 50".
			labelProduct.text = string.Format("x {0}", dailys[i].reward_count);
		}
		
	}

	
	private void checkLto()
	{
		if(!autoPushIn)
		{
			return;
		}
		
		ak_MenuState.showLtoOnce();
	}

	/// <summary>
	/// serverTime and lastdailychecktime are seconds from TimerManager.sFromTime. Besides returning
	/// the flag, this can change dailycount, lastdailychecktime and the saved reward states.
	/// </summary>
	public static bool ShouldShowDaily(long serverTime)
	{
		bool shouldShowDaily = false;
		
		System.DateTime startTime = TimerManager.sFromTime;
		System.DateTime curTime = startTime.AddSeconds(serverTime);
		System.DateTime savedTime = startTime.AddSeconds(Singleton<GameContext>.Instance.lastdailychecktime);
		
		Debug.Log("签到   当前天数  day = "+curTime.Ticks/(24 * 3600 * 10000000L) + "    saveDay = " + savedTime.Ticks / (24 * 3600 * 10000000L));
		// Counts whole days, truncated: 23 hours gives 0 and 25 hours gives 1. The next period is
		// then measured from this serverTime.
		if((int)(curTime-savedTime).TotalDays >= 1)
		{
			shouldShowDaily = true;
			Singleton<GameContext>.Instance.lastdailychecktime = serverTime;
			
			
			int count = Singleton<GameContext>.Instance.dailycount + 1;
			// For example, dailycount 7 gives count 8, which resets to 1 and clears the claims,
			// while dailycount 3 simply becomes 4.
			if(count > TotalDailyCount)
			{
				Singleton<GameContext>.Instance.dailycount = 1;
				ak_GameData.Instance.ClearDailyRewardStates();
			}
			else 
			{
				Singleton<GameContext>.Instance.dailycount = count;	
			}
		}
		else if(ak_GameData.Instance.DailyRewardAvailable())
		{
			// If less than a day has passed, the dialog still shows when some reward is available,
			// but the count does not advance.
			shouldShowDaily = true;
		}
		
		
		return shouldShowDaily;
	}
	
	
	
	
	
	
	bool isNetworkOk = true;
	float networkCheckInterval = 0.5f;//0.5秒一次
	float elapsed = 0f;
	
	void Update()
	{
		// Time builds up only on frames that skip the check. The checking frame resets elapsed to
		// zero without adding its own delta.
		if(elapsed >= networkCheckInterval)
		{
			// Polls only while this dialog is on top; otherwise isNetworkOk keeps its last value.
			if(Singleton<DoodleLegion>.Instance.UICurrent() is ak_DailyState)
			{
				isNetworkOk = DoodlePlatform.IsNetworkOk();
				
				try
				{
					// Shows the offline tip while the network is down. Any exception from the
					// label lookup is caught and ignored.
					GetHolderByName("DailyPanel").GetComponent<UILabel>("7days_di/7days_offlineTips").enabled = !isNetworkOk;
				}
				catch(System.Exception)
				{
				}
			}
			
			elapsed = 0f;
		}
		else 
		{
			elapsed += RealTime.deltaTime;
		}
		
	}
}
