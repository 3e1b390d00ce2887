/*
 * Shows a reward popup for one item and, on confirmation, flies a copy of the item's icon toward
 * the top bar counter. Reset receives the reward data and an optional callback, fills in the
 * panel's icon and amount, and starts a particle effect. The yellow button then runs confirm,
 * which fires the callback and passes the item to gettingEffect, and the dialog is then popped.
 * gettingEffect builds the flying item and picks its destination. playGettingBezier converts the
 * positions into effect-panel coordinates for GetItemEffect, which starts the curved move.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Unity;
using jalriNor.UI;

public class ak_RewardAdpter {
	public string ItemId;
	public string RewardIcon;
	public int RewardAmount;
	public ak_RewardAdpter() {
	}
	public ak_RewardAdpter(string itemId, string rewardIcon, int amount) {
		ItemId = itemId;
		RewardIcon = rewardIcon;
		RewardAmount = amount;
	}
}
public class ak_CollectionDialog : ak_NGUIDialogState {
	private ak_RewardAdpter rewardAdpter;
	private Action callback;
	
	public ak_CollectionDialog() {
	}
	
	public override void Init() {
		AddHolder(new ak_NGUIPrefabHolder("CollectionPanel"));
		AddHolder(new ak_NGUIPrefabHolder("MaskPanel"));
		// Puts the mask panel one depth step below the collection panel so it draws behind the
		// popup; both holders must already be added, so this runs after the two AddHolder calls.
		GetHolderByName("MaskPanel").go.GetComponent<UIPanel>().depth = GetHolderByName("CollectionPanel").go.GetComponent<UIPanel>().depth-1;
	}
	
	public override void OnClick(GameObject go, object obj) {
		SoundManager.Instance.PlayEffect("system_button");

		// Both buttons pop the dialog through UILast; only the yellow one runs confirm first, so
		// closing gives no callback and no fly effect.
		switch(go.name) {
		case "tanchuang_yellowbutton":
			confirm();
			DoodleLegion.Instance.UILast();
			break;
		case "tanchuang_close":
			DoodleLegion.Instance.UILast();
			break;
		}
	}
	
	public override IEnumerator PushOut(IUIState state, params object[] messages)
	{
		UnityEngine.Debug.Log (state);
		DoodlePlatform.HideFeatureview ();
		return base.PushOut (state, messages);
	}
	
	public override IEnumerator PopOut(IUIState state, params object[] messages) {
		DoodlePlatform.HideFeatureview ();
		// When the state shown over this dialog is another dialog, this panel is only deactivated
		// before a single yield; other states go through the base exit, whose steps are forwarded
		// one by one.
		if(state is ak_NGUIDialogState)
		{
			Active (false);
			yield return null;
		}
		else
		{
			IEnumerator basePopOut = base.PopOut(state, messages);
			while (basePopOut.MoveNext())
				yield return basePopOut.Current;
		}
	}
	public override void Reset(params object[] messages) {
		base.Reset(messages);
		// messages[0] must be an ak_RewardAdpter; a second element, when present, must be an
		// Action, and the stored callback is cleared first so it does not carry over from an
		// earlier showing.
		rewardAdpter = (ak_RewardAdpter)messages[0];
		callback = null;
		
		if(messages.Length > 1) {
			callback = (Action)messages[1];
		}
		
		UISprite reward_icon = GetHolderByName("CollectionPanel").GetComponent<UISprite>("tanchuang_detail/tanchuang_gems_2_pic");
		ak_NGUIResHelper.SetIcon(reward_icon, rewardAdpter.RewardIcon);
		GetHolderByName("CollectionPanel").GetComponent<UILabel>("tanchuang_detail/tanchuang_num").text = "x"+rewardAdpter.RewardAmount;

		// Weapon rewards get the sprite's full relative width, other items 0.513 of it.
		if (rewardAdpter.ItemId.Contains ("P_weapon")) {
			reward_icon.GetComponent<UIStretch>().relativeSize.x = 1;
		} else {
			reward_icon.GetComponent<UIStretch>().relativeSize.x = 0.513f;
		}
		GameObject particle = ak_ResourcesProvider.Instantiate<GameObject>("Prefabs/Effects/collectEffect");
		ak_NGUIResHelper.PlayParticleAt(reward_icon.gameObject, particle, null);
		DoodlePlatform.ShowFeatureviewRect (DoodlePlatform.LAND_BOTTOM);
	}
	private void confirm() {
		if(rewardAdpter == null)
			return;
		// The callback runs once, here; the fly animation gets none.
		if(callback!= null) {
			callback();
		}
		gettingEffect (rewardAdpter.ItemId,  rewardAdpter.RewardAmount, null);
	}
	/// <summary>
	/// 获得东西的特效
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="num">Item的数量</param>
	public static void gettingEffect(string itemId, int num, Action action) {
		
		Transform effectPanelTrans = SingletonScript<ak_NGUIManager>.Instance.transform.Find("UIRoot/Camera/EffectPanel");
		GameObject itemGo = ak_ResourcesProvider.Instantiate<GameObject>("Prefabs/UI/BezierItem");
		itemGo.transform.parent = effectPanelTrans;
		// set icon
		ak_NGUIResHelper.SetIcon(itemGo.GetComponent<UISprite>(), ak_GameData.Instance.GetItemConfig(itemId).icon);
		// set num
		itemGo.GetComponentInChildren<UILabel>().text = "x"+num;

        Transform dst = null;
        
        // The icon flies only in the "Main" scene and only for item01 and item02; otherwise the
        // instantiated item is destroyed at once.
        if (Application.loadedLevelName == "Main")
        {
            switch (itemId)
            {
                case "item01":
                    dst = SingletonScript<ak_NGUIManager>.Instance.GetState<ak_MenuState>().GetHolderByName("common_topbar").GetGameObject("level_top/level_money/level_money").transform;
                    break;
                case "item02":
                    dst = SingletonScript<ak_NGUIManager>.Instance.GetState<ak_MenuState>().GetHolderByName("common_topbar").GetGameObject("level_top/level_money/level_gold").transform;
                    break;
            }
        }
      
        if (dst != null)
        {
            playGettingBezier(itemGo, dst, action);
        }
        else
        {
            GameObject.Destroy(itemGo);
        }
	}


  
    private static void playGettingBezier(GameObject itemGo, Transform dest, Action action) {
		Transform effectPanelTrans = SingletonScript<ak_NGUIManager>.Instance.transform.Find("UIRoot/Camera/EffectPanel");
		// The source is the effect panel's screen position as an offset from the screen centre;
		// the destination is converted the same way and then scaled from pixels to panel units,
		// e.g. a 480 px offset on a 1920 px screen with a 960-wide panel becomes 240.
		Vector3 src = UICamera.currentCamera.WorldToScreenPoint(effectPanelTrans.position)-new Vector3(Screen.width/2, Screen.height/2, 0);
		Vector3 screenDst = UICamera.currentCamera.WorldToScreenPoint(dest.position);
		Vector3 dst = screenDst - new Vector3(Screen.width/2, Screen.height/2, 0);
		// comvert to ui coordinate

		UIPanel panel = effectPanelTrans.GetComponent<UIPanel>();
		dst.x = panel.width*dst.x/Screen.width;
		dst.y = panel.height*dst.y/Screen.height;
		GetItemEffect(itemGo, src, dst, action);
	}

	public static void GetItemEffect(GameObject itemGo, Vector3 source, Vector3 target, Action action)
	{
		// Both control points get the same vector: the source-to-target vector turned -45 degrees
		// about the z axis and divided by four. For source (0,0,0) and target (400,0,0) that is
		// about (70.7,-70.7,0). The move is started with 0.6f and the caller's action.
		Vector3 v = target - source;
		Vector3 tmpV = Quaternion.AngleAxis(-45, Vector3.forward) * v / 4;
		itemGo.transform.localPosition = source;
		itemGo.GetComponent<ak_UIBezierMove>().Init(source, tmpV, tmpV,target, action, 0.6f);
	}
}
