/*
 * In-game pause dialog. Reset pauses the game and fills the panel with the stage's mission text,
 * per-condition stars and the energy cost of restarting. The out-transitions unpause the game and
 * hide the feature view. Button clicks resume play, restart the stage for energy, or go back to
 * the main scene. An ItemConfig event listener keeps the energy count and restart mask current
 * while the dialog exists.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Excel;
using System.Collections.Generic;
using System;
using jalriNor.Unity;
using jalriNor.UI;

public class ak_PauseState : ak_NGUIDialogState
{
	/// <summary>
	/// Always returns the playing state, whatever was assigned, so going back from the pause dialog
	/// leads to gameplay. Assigned values are still passed to the base.
	/// </summary>
	public override IUIState LastState {
		get {
			return SingletonScript<ak_NGUIManager>.Instance.GetState (typeof(ak_PlayingState).Name);
		}
		
		set {
			base.LastState = value;
		}
	}
	
	public ak_PauseState()
	{
	}

	public override void Init ()
	{
		AddHolder(new ak_NGUIPrefabHolder("PausePanel"));
		AddHolder (new ak_NGUIPrefabHolder ("MaskPanel"));
		
		GetHolderByName ("MaskPanel").go.GetComponent<UIPanel> ().depth = GetHolderByName ("PausePanel").go.GetComponent<UIPanel> ().depth - 1;
		
		// Lets energy-item changes update the panel's labels without a full Reset.
		ak_EventManager.Instance.Register<ItemConfig>(OnItemInfo);
	}
	
	public override void Destroy ()
	{
		base.Destroy ();

		ak_EventManager.Instance.Unregister<ItemConfig>(OnItemInfo);
	}
	
	public override void OnClick (GameObject go, object obj)
	{
		// The button sound plays for every click, including clicks on objects that trigger no
		// action below.
		SingletonScript<SoundManager>.Instance.PlayEffect ("system_button");
		
		base.OnClick (go, obj);
		
		string name = go.name;
		if (name == "pause_bluebutton") {
			// Restores normal time before loading the main scene.
			Time.timeScale = 1;
			SingletonScript<ak_InGameManager>.Instance.WaveManager.StopCurrentTriggerListening();
			DoodleLegion.Instance.UINext<ak_LoadingState>();
			DoodleLegion.Instance.SceneLoadAsync("Main", "LoadingScene");

			Debug.Log ("广告  暂停处回到主页");
			ak_MenuState.getInstance().loadInterAd9();
		}
		else if (name == "pause_yellowbutton") {
			var stage =SingletonScript<ak_Global>.Instance.GetCurrStageConfig();
			// Restarts only if UseEnergy succeeds for the stage's cost. Otherwise the click does
			// nothing more.
			if (ak_GameData.Instance.UseEnergy(stage.energy_count))
			{
				DoodleLegion.Instance.UINext<ak_LoadingState>();
				DoodleLegion.Instance.SceneLoadAsync("PlayingScene", "LoadingScene");
			}
		} else if (name == "resume" || name == "pause_close") {
			SingletonScript<ak_InGameManager>.Instance.OnPause(false);
			DoodleLegion.Instance.UILast();
		}
	}
	
	public override IEnumerator PushOut (IUIState state, params object[] messages)
	{
		SingletonScript<ak_InGameManager>.Instance.OnPause(false);
		DoodlePlatform.HideFeatureview();
		
		return base.PushOut (state, messages);
	}
	
	public override IEnumerator PopOut (IUIState state, params object[] messages)
	{
		SingletonScript<ak_InGameManager>.Instance.OnPause(false);
		DoodlePlatform.HideFeatureview();
		
		return base.PopOut (state, messages);
	}
	
	public override void Reset (params object[] messages)
	{
		// Showing the dialog pauses the game. PushOut and PopOut undo this.
		SingletonScript<ak_InGameManager>.Instance.OnPause(true);
		base.Reset (messages);
		
		string chapterId = SingletonScript<ak_Global>.Instance.CurrentChapterId;
		string stageId = SingletonScript<ak_Global>.Instance.CurrentStageId;

		var stageConfig = ak_GameData.Instance.GetStageConfig(chapterId, stageId);
		// With no stage config, the dialog keeps whatever labels it showed last.
		if (stageConfig == null)
		{
			Debug.LogError(string.Format("chapter : {0}, starge : {1} - config is null", chapterId, stageId));
			return;
		}
		
		GetHolderByName("PausePanel").GetComponent<UILabel>("pause_mission/pause_mission").text = stageConfig.description;
		
		// desc
		string[] starConds = stageConfig.star_conds.Split(',');
		for (int i = 0; i < starConds.Length; ++i)
		{
			StarCondConfig starCondConfig = ak_GameData.Instance.GetStarCond(starConds[i]);
			if (starCondConfig == null)
				continue;

			string uriMissionInfo = string.Format("pause_mission/pause_mission{0}/pause_info{1}", i + 1, i + 1);
			var infoLabel = GetHolderByName("PausePanel").GetComponent<UILabel>(uriMissionInfo);
			infoLabel.text = starCondConfig.ui_description;
			
			// star
			var totalStarNum = stageConfig.star_completed | SingletonScript<ak_InGameManager>.Instance.TmpStarNum;
			var ifGetStar = (totalStarNum & (1 << i)) != 0
				;
			string name = !ifGetStar ? "star_icon2" : "star_level";
			uriMissionInfo = string.Format("pause_mission/pause_mission{0}/pause_star_icon2", i + 1);
			GetHolderByName("PausePanel").GetComponent<UISprite>(uriMissionInfo).spriteName = name;

			Color sc = infoLabel.color;
			if (ifGetStar)
			{
				// Earned conditions are dimmed to alpha 0.55. Other labels keep their current
				// alpha.
				sc.a = 0.55f;
			}
			infoLabel.color = sc;
		}
		
		// item count
		OnItemInfo(ak_GameData.Instance.GetItemConfig("item04"));
		// consumed count
		GetHolderByName("PausePanel").GetComponent<UILabel>("pause_restart/pause_energy_count").text = "-" + stageConfig.energy_count;
		
		// fv
		{
			DoodlePlatform.ShowFeatureviewRect(DoodlePlatform.LAND_BOTTOM);
		}

		// The home button is shown only when SysInfoManager.IsSysLevelHighOrMid is true.
		GetHolderByName("PausePanel").GetGameObject("pause_home").SetActiveRecursively(SysInfoManager.IsSysLevelHighOrMid);
	}
	
	private void OnItemInfo (ItemConfig itemInfo)
	{
        string id;
        const string energyItemId = "item04";
        // Ignores items with a null id and any item other than "item04".
        if ((id = itemInfo.id) != null)
        {
            if (id != energyItemId)
            {
                return;
            }
            StageConfig current = SingletonScript<ak_Global>.Instance.GetCurrStageConfig();

            GetHolderByName("PausePanel").GetComponent<UILabel>("pause_energy/pause_energy_before").text = itemInfo.count.ToString();
            // Shows the count left after restarting and hides the restart mask when enough energy
            // is held. For example, 12 energy with a cost of 5 shows 7. With 3 energy, the "after"
            // label is hidden and the mask covers the restart button.
            if (itemInfo.count >= current.energy_count)
            {
                GetHolderByName("PausePanel").GetGameObject("pause_energy/pause_energy_after").SetActiveRecursively(true);
                GetHolderByName("PausePanel").GetComponent<UILabel>("pause_energy/pause_energy_after").text = (itemInfo.count - current.energy_count).ToString();
                GetHolderByName("PausePanel").GetComponent<UISprite>("pause_restart/pause_mask").enabled = false;
            }
            else
            {
                GetHolderByName("PausePanel").GetGameObject("pause_energy/pause_energy_after").SetActiveRecursively(false);
                GetHolderByName("PausePanel").GetComponent<UISprite>("pause_restart/pause_mask").enabled = true;
            }
        }
	}
}
