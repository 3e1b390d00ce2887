/*
 * Shows the energy refill dialog for item "item04". Init and Reset read that item to draw the
 * count against its limit and the refill price, event handlers redraw when the item or the energy
 * background timer changes, and update writes the remaining timer text each frame. The refill
 * button calls RefillEnergy and closes the dialog; if the refill fails, it also opens, after half
 * a second, the shop tab that matches the price currency.
 */
using UnityEngine;
using jalriNor;
using jalriNor.Cs;
using jalriNor.UI;
using jalriNor.Excel;
using jalriNor.Unity;

public class ak_EnergyDialog : ak_NGUIDialogState
{
	static string panelName = "EnergyPanel";
	
	/// <summary>
	/// Fetched again on Reset, and cleared then reloaded after a timer event.
	/// </summary>
	private BgTimer energyTimer;
	
	private UILabel timeLabel;
	
	public override void Init ()
	{
		AddHolder(new ak_NGUIPrefabHolder(panelName));
		AddHolder(new ak_NGUIPrefabHolder("MaskPanel"));
		
		// Puts the mask one depth below the energy panel so it draws behind it.
		GetHolderByName("MaskPanel").go.GetComponent<UIPanel>().depth = GetHolderByName(panelName).go.GetComponent<UIPanel>().depth - 1;
		
		energyTimer = SingletonScript<TimerManager>.Instance.GetBgTimer("TIMER_ENERGY");
		timeLabel = GetHolderByName(panelName).GetComponent<UILabel>("rate_detail/EN_time");
		
		ItemConfig itemInfo = ak_GameData.Instance.GetItemConfig("item04");
		OnItemInfo(itemInfo);
		
		// These handlers are unregistered in Destroy and must stay paired with these calls.
		ak_EventManager.Instance.Register<ItemConfig>(OnItemInfo);
		ak_EventManager.Instance.Register<BgTimer>(OnBgTimer);
		
		SingletonScript<Handler>.Instance.AddUpdateAction(update);
	}
	
	public override void Destroy ()
	{
		base.Destroy ();
		ak_EventManager.Instance.Unregister<ItemConfig>(OnItemInfo);
		ak_EventManager.Instance.Unregister<BgTimer>(OnBgTimer);
		SingletonScript<Handler>.Instance.RemoveUpdateAction(update);
	}
	
	public override void OnClick (GameObject go, object obj)
	{
		SingletonScript<SoundManager>.Instance.PlayEffect("system_button");
		
		switch(go.name)
		{
		case "rate_close":
			Singleton<DoodleLegion>.Instance.UILast();
			break;
		case "rate_ratebutton":
			if(ak_GameData.Instance.RefillEnergy())
			{
				Singleton<DoodleLegion>.Instance.UILast();
			}
			else 
			{
				Singleton<DoodleLegion>.Instance.UILast();
				
				// Blocks UI input during the half-second delay; the callback unlocks it before
				// opening the shop.
				SingletonScript<ak_NGUIManager>.Instance.IsLocked = true;
				SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message message) {
					SingletonScript<ak_NGUIManager>.Instance.IsLocked = false;
					ItemConfig itemInfo1 = ak_GameData.Instance.GetItemConfig("item04");
			
					// Opens the Buck tab if energy is priced in "item01", otherwise the Gold tab.
					ShopType shopType = itemInfo1.price1.Equals("item01") ? ShopType.Buck : ShopType.Gold;
					Singleton<DoodleLegion>.Instance.UINext<ak_ShopState>(shopType);
				}, 0.5f, true);
				
			}
			break;
		}
	}
	
	public override void Reset (params object[] messages)
	{
		energyTimer = SingletonScript<TimerManager>.Instance.GetBgTimer("TIMER_ENERGY");
		
		ItemConfig itemInfo = ak_GameData.Instance.GetItemConfig("item04");
		OnItemInfo(itemInfo);
	}
	
	void OnBgTimer(BgTimer bgTimer)
	{
		if(bgTimer.key.Equals("TIMER_ENERGY"))
		{
			// Cleared so update stops writing the label, then fetched again under the same key one
			// second later.
			energyTimer = null;
			SingletonScript<Handler>.Instance.HandleDelay(delegate(Handler.Message message) {
				energyTimer = SingletonScript<TimerManager>.Instance.GetBgTimer("TIMER_ENERGY");
			}, 1f, true);
		}
	}
	
	void OnItemInfo(ItemConfig itemInfo)
	{
		// The event fires for any ItemConfig, so only "item04" is handled.
		if(itemInfo.id.Equals("item04"))
		{
			int count = itemInfo.count;
			int countLimit = itemInfo.count_limit;
			
			UILabel numLabel = GetHolderByName(panelName).GetComponent<UILabel>("rate_detail/EN_NUM");
			// For example, 5 of 10 gives " [ffd200]05[-]/10", where the NGUI color tag colors the
			// count.
			numLabel.text = string.Format(" [ffd200]{0}[-]/{1}", count.ToString("D2"), countLimit.ToString("D2"));
			
			if(count < countLimit)
			{
				UISprite iconSprite = GetHolderByName(panelName).GetComponent<UISprite>("rate_rate/level_gold_icon");
				ItemConfig priceItem1 = ak_GameData.Instance.GetItemConfig(itemInfo.price1);
				ak_NGUIResHelper.SetIcon(iconSprite, priceItem1.icon);
				
				UILabel priceLabel = GetHolderByName(panelName).GetComponent<UILabel>("rate_rate/rate_rate");
				// Price for the missing units: count 3, limit 10 and price1_count 2 give 14. When
				// energy is full, the icon and price keep their earlier text.
				priceLabel.text = ((countLimit - count) * itemInfo.price1_count).ToString();
			}
		}
	}
	
	void update()
	{
		if(energyTimer != null && energyTimer.timeSpan.TotalSeconds > 0)
		{		
			// Drops the first three characters of the timer string.
			timeLabel.text = energyTimer.GetTimeStr().Substring(3);
		}
	}
}
