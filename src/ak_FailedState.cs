/*
 * Shows the level-failed panel. On high or mid devices, Init adds a topbar and Reset shows the
 * home and upgrade buttons and turns on blur; on other devices it hides those buttons. Reset also
 * fills in the failure text and the energy cost. Clicks load Main, load Main on its upgrade view,
 * or spend energy to replay the level, opening the energy dialog when that fails. LastState always
 * reads as null.
 */
using UnityEngine;
using jalriNor;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Unity;
using jalriNor.Unity.Scenes;
using jalriNor.UI;

public class ak_FailedState : ak_NGUIPanelState
{
	/// <summary>
	/// Kept across Resets: once it is non-empty, later messages do not replace it.
	/// </summary>
	private string failDescription = string.Empty;
	
	public override void Init ()
	{
		if(SysInfoManager.IsSysLevelHighOrMid)
		{
			// Reset casts this holder only under the same condition, so the two checks must match.
			AddHolder(new ak_TopbarHolder("common_topbar", false));
		}
		AddHolder(new ak_NGUIPrefabHolder("FailedPanel"));
	}

	public override void OnClick (GameObject go, object obj)
	{
		SingletonScript<SoundManager>.Instance.PlayEffect("system_button");
		switch(go.name)
		{
		case "win_bluebutton":
			Singleton<DoodleLegion>.Instance.UINext<ak_LoadingState>();
			Singleton<DoodleLegion>.Instance.SceneLoadAsync("Main", "LoadingScene");
			Debug.Log("广告  失败处回到主页");
			ak_MenuState.getInstance().loadInterAd9();
			break;
		case "win_greenbutton": // 升级
			// The scene parameter is set before loading, so Main opens with "upgrade".
			Singleton<SceneManager>.Instance.SetSceneParam("Main", new MainSceneParam("upgrade", string.Empty, string.Empty));
			Singleton<DoodleLegion>.Instance.UINext<ak_LoadingState>();
			Singleton<DoodleLegion>.Instance.SceneLoadAsync("Main", "LoadingScene");
			break;
		case "win_yellowbutton": // 扣体力重做
			StageConfig stageInfo = SingletonScript<ak_Global>.Instance.GetCurrStageConfig();
			
			// Energy is spent only when UseEnergy succeeds; otherwise the energy dialog opens.
			if(ak_GameData.Instance.UseEnergy(stageInfo.energy_count))
			{
				if(stageInfo != null)
				{
                	Singleton<FlurryLogger>.Instance.Level_Restart(stageInfo.id);
				}
				Singleton<DoodleLegion>.Instance.UINext<ak_LoadingState>();
				Singleton<DoodleLegion>.Instance.SceneLoadAsync("PlayingScene", "LoadingScene");
			}
			else
			{
				Singleton<DoodleLegion>.Instance.UINext<ak_EnergyDialog>();
			}
			break;
		default:
			break;
		}
	}
	
	public override void HideAds ()
	{
		DoodlePlatform.HideFeatureview();
	}
	
	public override void ShowAds ()
	{
	}
	
	public override void Reset (params object[] messages)
	{
		base.Reset (messages);
		
		if(SysInfoManager.IsSysLevelHighOrMid)
		{
			((ak_TopbarHolder)GetHolderByName("common_topbar")).ResetView();
			GetHolderByName("FailedPanel").GetGameObject("win_lose/win_home").SetActiveRecursively(true);
			GetHolderByName("FailedPanel").GetGameObject("win_lose/win_upgrade").SetActiveRecursively(true);
			SingletonScript<ak_InGameManager>.Instance.GetMainCamera().GetComponent<SimpleBlurEffect>().enabled = true;
			SimpleBlurEffect.setBlurActive(true);
		}
		else 
		{
			GetHolderByName("FailedPanel").GetGameObject("win_lose/win_home").SetActiveRecursively(false);
			GetHolderByName("FailedPanel").GetGameObject("win_lose/win_upgrade").SetActiveRecursively(false);
		}
		
		
		StageConfig stageInfo = SingletonScript<ak_Global>.Instance.GetCurrStageConfig();
		
		if(string.IsNullOrEmpty(failDescription))
		{
			// A string in the first message sets the text; if there is none, the stage's
			// fail_description is used.
			failDescription = messages.Length == 0 ? string.Empty : (string)messages[0];
			
			if(string.IsNullOrEmpty(failDescription) && stageInfo != null)
			{
				failDescription = stageInfo.fail_description;
			}
		}
		
		GetHolderByName("FailedPanel").GetComponent<UILabel>("win_lose/win_word/win_word").text = failDescription;
		
		string tips = string.Empty;
		GetHolderByName("FailedPanel").GetComponent<UILabel>("win_lose/win_tips").text = tips;
		
		// Shows the cost with a minus sign, so 5 becomes "-5".
		GetHolderByName("FailedPanel").GetComponent<UILabel>("win_lose/win_tryagain/win_energy_cost").text = "-" + stageInfo.energy_count;
	}

	/// <summary>
	/// The getter always returns null, while the setter still passes the value to the base.
	/// </summary>
	public override IUIState LastState
	{
		get
		{
			return null;
		}
		set
		{
			base.LastState = value;
		}
	}
}
