/*
 * Builds the achievement screen: one item per configured achievement, laid out in six columns by
 * type, plus a right-hand panel with details of the selected one. Init creates the items once and
 * records each in achievementDict by type. Each item's name encodes its type and its 1-based
 * position, which onItemClick later parses to find the achievement again. Reset refreshes every
 * item and selects the first achievement that is done but unclaimed, or else the first one.
 * Pressing receive marks the selection claimed, adds the reward, refreshes both views and opens
 * ak_CollectionDialog with the reward.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.UI;
using jalriNor.Excel;

public class ak_AchievementState : ak_NGUIPanelState {
	/// <summary>
	/// Each type column starts at relative y 0.5, and every further item of that type moves down by
	/// 1.2, so its first three items sit at 0.5, -0.7 and -1.9.
	/// </summary>
	private float anchorYbase = 0.5f;
	private float yOffset = -1.2f;
	private List<float> anchorXList = new List<float>(){0.072f,0.244f,0.414f,0.586f,0.755f,0.927f};
	/// <summary>
	/// Relative x for each column; an achievement's type must be one of these six keys, or the
	/// lookup in initItem throws.
	/// </summary>
	private Dictionary<string, float> anchorXDict = new Dictionary<string , float >(){{"type1",0.072f},{"type2",0.244f},{"type3",0.414f},{"type4",0.586f},{"type5",0.755f},{"type6",0.927f}};
	/// <summary>
	/// Achievements per type in load order; a list position plus one is the number put into that
	/// item's name.
	/// </summary>
	private Dictionary<string, List<Achievements>> achievementDict;
	private GameObject selected;  //当前选中的achievementItem
	private  Achievements currAchv;
	/// <summary>
	/// Receive label colours: receivedColor after claiming, receiveColor when claimable,
	/// receiveGreyColor while not yet done.
	/// </summary>
	private static readonly Color receivedColor = new Color(0.741f,0.616f,0.09f);
	private static readonly Color receiveGreyColor = new Color(0.784f,0.784f,0.784f);
	private static readonly Color receiveColor = new Color(0.192f,0.137f,0.000f);
	/// <summary>
	/// Shared by all instances; created on the first ShowBanner call and reused after that.
	/// </summary>
	private static GameObject bannerObj = null;
	
	public override void Init() {
		base.Init();
		AddHolder(new ak_TopbarHolder("common_topbar", false));
		AddHolder(new ak_NGUIPrefabHolder("AchievementPanel"));
		achievementDict = new Dictionary<string, List<Achievements>>(){{"type1",new List<Achievements>()},{"type2",new List<Achievements>()},
																	{"type3",new List<Achievements>()},{"type4",new List<Achievements>()},
																	{"type5",new List<Achievements>()},{"type6",new List<Achievements>()}}; //初始化成就配置的存储字典，用于每个item的布局
		// Relies on achievementDict already holding the six empty type lists.
		initAchievementItems();
	}
	private void initAchievementItems() {

		Transform achvLeft = GetHolderByName("AchievementPanel").GetComponent<Transform>("achievement_left");
		GameObject achvItemPref = Resources.Load("Prefabs/UI/achievement_item") as GameObject;
		List<Achievements> achievements = ak_GameData.Instance.GetAchievements();
		for(int i=0; i<achievements.Count; i++) {
			// Must run before initItem, because calcAnchorY and the item name both read the type
			// list's count, which must already include this achievement.
			updateAchvDict(achievements[i]);		//更新achievement的字典，用于每个item的布局
			GameObject item = GameObject.Instantiate(achvItemPref) as GameObject;
			// The item is stored on the achievement so that later refreshes and onItemClick can
			// reach it.
			achievements[i].button = item;		//将预设和成就配置对应起来

			initItem(item, achievements[i], achvLeft.gameObject);

			if(i==0) {
				selected = item;
				currAchv = achievements[i];
			}
		}
	}



	private void initItem(GameObject item, Achievements achv, GameObject parent) {
		
		NGUIClick[] clicks = item.GetComponentsInChildren<NGUIClick>();
		for(int i=0; i<clicks.Length; i++){
			NGUIClick click = clicks[i];
			// Every NGUIClick under the item routes to this state's OnClick, which dispatches on
			// the clicked object's name.
			click.onClick += OnClick;
		}
		item.transform.parent = parent.transform;
		Vector2 anchorOffest = Vector2.zero;
		anchorOffest.x = anchorXDict[achv.type];
		anchorOffest.y = calcAnchorY(achv);//计算y的偏移量
		item.GetComponent<UIAnchor>().relativeOffset = anchorOffest;
		item.GetComponent<UIAnchor>().container = parent;
		item.GetComponent<UIStretch>().container = parent;

		UISprite icon = GetComponent<UISprite>(item, "achievement_icon");
		ak_NGUIResHelper.SetIcon(icon, achv.icon);
		GetComponent<UISprite>(item, "achievement_select").enabled = false;
		GetComponent<UISprite>(item, "achievement_gou").enabled = false;
		// E.g. the second type3 achievement is named achv_type3_2; onItemClick splits on '_' and
		// looks up position 2 in the type3 list.
		string achvName = string.Format("achv_{0}_{1}", achv.type, achievementDict[achv.type].Count);
		item.name = achvName;
		refreshItemView(achv);
	}
	/// <summary>
	/// 利用achvDict记录同类achievement的状态
	/// 第n个achievement的anchor位置：(n-1) * offset;
	/// </summary>
	/// <param name="achv">the Achivement Preference</param>
	private void updateAchvDict(Achievements achv){
		if(!achievementDict.ContainsKey(achv.type))
			achievementDict.Add(achv.type, new List<Achievements>());
		achievementDict[achv.type].Add(achv);
	}
	/// <summary>
	/// 计算每个item的anchor偏移量,除了第一个是0，其他均为(n-1) * offset;
	/// </summary>
	/// <returns>The anchor y.</returns>
	/// <param name="achv">The Achivement Prefence.</param>
	private float calcAnchorY(Achievements achv){
		if(achievementDict.ContainsKey(achv.type))
			return anchorYbase + ((achievementDict[achv.type].Count -1)*yOffset);
		return anchorYbase;
	}
	/// <summary>
	/// Raises the click event.
	/// 判断go，决定执行item框的点击，还是Start
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="obj">Object.</param>
	public override void OnClick (GameObject go, object obj) {
		// Clicks are ignored while another UI state, such as the reward dialog, is on top.
		if (DoodleLegion.Instance.UICurrent() != this)
			return;
		switch (go.name) {
		case "achievement_di":
			// current button's parent's name: achv_type_n
			onItemClick(go.transform.parent.gameObject);
			SoundManager.Instance.PlayEffect("system_button");
			break;
		case "achievement_start_yellow":
			// current button's parent's name: achievement_receive
			if (currAchv.Done() && !currAchv.claimed) {
				onReceive ();
				//跳转弹出界面
				ak_RewardAdpter adpter = new ak_RewardAdpter(currAchv.reward_id, currAchv.reward_icon, currAchv.reward_count);
				DoodleLegion.Instance.UINext<ak_CollectionDialog>(adpter, null);
				SoundManager.Instance.PlayEffect("system_getBonus");
			}
			break; 
		}
	}

	private void onItemClick(GameObject itemObj) {
		string[] names = itemObj.name.Split('_');
		// names[2] is the 1-based position set in initItem, so one is subtracted to index the
		// type's list.
		Achievements achv =  achievementDict[names[1]][int.Parse(names[2])- 1];
		selectItem(itemObj, achv);        //改变item的状态
		refreshItemView (achv);	   //更新item的数据
		refreshRight(achv);  //更新整体的数据
	}
	private void onReceive() {
		if(!currAchv.Done()||currAchv.claimed)
			return;
		// The claimed flag is set and saved before the reward is added, so the refreshes below
		// already show the claimed state and the guard above turns away a repeat.
		currAchv.claimed = true;
		ak_GameData.Instance.Update(currAchv);
		//道具增加--------------------
		ak_GameData.Instance.UpdateItemConfig(currAchv.reward_id, currAchv.reward_count, true);
		refreshItemView(currAchv);    
		refreshRight (currAchv); 
		playGoldEffect ();	    //播放金币的特效
		FlurryLogger.Instance.Achievement_Fin (currAchv.id); //@Flurry Log
		UnityEngine.Debug.Log("广告  成就界面领取金币");
		ak_MenuState.getInstance().loadInterAd4_5();
	}

	/// <summary>
	/// 播放获取金币的特效，特效直接写死
	/// </summary>
	private void playGoldEffect(){
		GameObject effectAnchor = GetHolderByName("AchievementPanel").GetGameObject("achievement_right/achievement_effect");

		GameObject effectGo = ak_ResourcesProvider.Instantiate<GameObject>("Prefabs/Effects/FX_gold_01A");
		effectGo.layer = LayerMask.NameToLayer("UIEffect");
		Camera camera =NGUITools.FindCameraForLayer(effectGo.layer);
		Camera anchorCamera = NGUITools.FindCameraForLayer(effectAnchor.layer);

		if (camera == null || anchorCamera == null)
			return;
		// The anchor's world position is taken to screen space with its own camera and back to
		// world space with the UIEffect layer's camera, at depth 1 in front of that camera.
		Vector3 screenPos = anchorCamera.WorldToScreenPoint (effectAnchor.transform.position);
		screenPos.z = 1;
		Vector3 worldPos = camera.ScreenToWorldPoint (screenPos);
		effectGo.transform.position = new Vector3 (worldPos.x, worldPos.y, worldPos.z);

		// The effect is destroyed one second later through the delayed handler.
		SingletonScript<Handler>.Instance.HandleDelay (delegate(Handler.Message message) {
			GameObject.Destroy(effectGo);
		}, 1.0f, false);
	}

	/// <summary>
	/// Reset the specified messages.
	/// 初始化或resume
	/// </summary>
	/// <param name="messages">Messages.</param>
	
	public override void Reset(params object[] messages) {
		base.Reset(messages);
		((ak_TopbarHolder)GetHolderByName("common_topbar")).ResetView();
		
		resetAchievementItems ();
		// Stops the display scene's camera rotation and turns on the blur behind this screen.
		SingletonScript<ak_DisplaySceneCamreRot>.Instance.rotate = false;
		SingletonScript<ak_DisplaySceneCamreRot>.Instance.GetComponentInChildren<SimpleBlurEffect> ().enabled = true;
		SimpleBlurEffect.setBlurActive(true);
	}
	
	private void resetAchievementItems() {
		List<Achievements> achievements = ak_GameData.Instance.GetAchievements();
		bool hit = false;
		for(int i=0; i<achievements.Count; i++) {
			refreshItemView(achievements[i]);
			// Only the first achievement that is done and unclaimed gets selected; hit keeps later
			// matches from changing the selection.
			if(!hit && achievements[i].Done()&&!achievements[i].claimed) { //选择第一个未领取，但条件满足的项
				hit = true;
				onItemClick(achievements[i].button);
			}
		}
		if(!hit) {
			// Falls back to the first achievement, so the list must not be empty.
			onItemClick(achievements[0].button);
		}
	}
	
	private void selectItem(GameObject itemObj, Achievements achv) {
		if (selected != null) {
			// Removes the previous selection's highlight before the new item is highlighted.
			GetComponent<UISprite>(selected, "achievement_select").enabled = false;
		}
		selected = itemObj;		//当前选中的button prefab
		currAchv = achv; //当前的achievement的配置
		GetComponent<UISprite>(itemObj, "achievement_select").enabled = true;
		//设置选中的样式
	}
	/// <summary>
	/// 更新指定的achievement按钮
	/// </summary> 
	private void refreshItemView(Achievements achv) {
		GetComponent<UISprite>(achv.button, "achievement_new").enabled = (achv.Done() && !achv.claimed);
		GetComponent<UISprite>(achv.button, "achievement_gou").enabled = false;
		
		//不同的背景
		
		string bgname = !achv.claimed?"achievement_di":
			"achievement_di4";
		GetComponent<UISprite>(achv.button, "achievement_di").spriteName = bgname;
		// values[1] is the target count, shown with at least two digits, e.g. 5 becomes 05.
		int expVaule = int.Parse(achv.expression.values[1]);
		GetComponent<UILabel>(achv.button, "achievement_num").text = expVaule.ToString("D2");
		// Colours come from hex bytes, e.g. 0x72/255 is about 0.447; claimed items get a tinted
		// icon and a yellow number, the others a white icon and a dark number.
		Color num_head = new Color(0x72/255f,0x4e/255f,0x26/255f);
		Color num_final = new Color(0x36/255f,0x3e/255f,0x56/255f);
		Color icon = new Color(0xfd/255f,0xd3/255f,0x49/255f);

		GetComponent<UISprite>(achv.button, "achievement_icon").color = achv.claimed?num_head:Color.white;
		GetComponent<UILabel>(achv.button, "achievement_num").color = achv.claimed?icon:num_final;
		GetComponent<UILabel>(achv.button, "achievement_num").effectColor = achv.claimed?num_head:Color.white;
		
	}
	/// <summary>
	/// 更新右侧面板的数据
	/// </summary>
	/// <param name="achv">Achv.</param>
	private void refreshRight(Achievements achv) {
		ak_NGUIPrefabHolder achievementPanel = GetHolderByName("AchievementPanel");

		UISprite achievment_icon = achievementPanel.GetComponent<UISprite>("achievement_right/achievement_idle/achievement_icon_1");
		ak_NGUIResHelper.SetIcon(achievment_icon, achv.icon);
		achievementPanel.GetComponent<UILabel>("achievement_right/achievement_idle/achievement_num").text = achv.number;
		achievementPanel.GetComponent<UILabel>("achievement_right/achievement_idle/achievement_Archery").text = achv.name;
		
		achievementPanel.GetComponent<UILabel>("achievement_right/achievement_detail").text = achv.description;
		// values[0] names the stored preference that holds current progress; the 1f factor keeps
		// the ratio fractional, e.g. 3 of 10 gives 0.3 rather than 0.
		int currentValue = GameContext.Instance.GetKvPref<int>(achv.expression.values[0]);
		int dstValue = int.Parse(achv.expression.values[1]);
		UILabel numLabel = achievementPanel.GetComponent<UILabel>("achievement_right/achievement_progress/achievement_num");
		numLabel.text = string.Format("{0}/{1}", currentValue, dstValue);
		UISprite progress = achievementPanel.GetComponent<UISprite>("achievement_right/achievement_progress/achievement_a_progress_2");
		progress.fillAmount = 1f*currentValue/dstValue;
		
		string rewardIcon = achv.reward_icon;
		UISprite achievement_gems_2_pic = achievementPanel.GetComponent<UISprite>("achievement_right/achievement_price/achievement_gems_2_pic");
		ak_NGUIResHelper.SetIcon(achievement_gems_2_pic, rewardIcon);
		achievementPanel.GetComponent<UILabel>("achievement_right/achievement_price/achievement_num").text = "x" + achv.reward_count; //道具的个数
		
		achievementPanel.GetComponent<UISprite>("achievement_right/achievement_price/achievement_yes").enabled = achv.claimed;
		
		string text = !achv.claimed ? "RECEIVE" : "RECEIVED";
		UILabel receiveNum = achievementPanel.GetComponent<UILabel>("achievement_right/achievement_receive/achievement_num");
		receiveNum.text = text;
		
		if (!achv.Done()) {
			receiveNum.color = receiveGreyColor;
		} else {
			receiveNum.color = !achv.claimed ? receiveColor : receivedColor;
		}
		
		// The button is yellow only when the achievement can be claimed, and it is hidden once
		// claimed.
		string sprite = !achv.claimed && achv.Done() ? "start_yellow" : "start_gray";
		UISprite spr = achievementPanel.GetComponent<UISprite>("achievement_right/achievement_receive/achievement_start_yellow");
		setButtonSprite(spr, sprite);//startButton sprite
		spr.enabled = !achv.claimed; //Receive按钮
	}
	/// <summary>
	/// 显示成就横幅
	/// </summary>
	/// <param name="achv">Achv.</param>
	public static void ShowBanner(Achievements achv)
	{
		if (bannerObj == null) {
			bannerObj = ak_ResourcesProvider.Instantiate<GameObject>("Prefabs/UI/AchvBanner");
			bannerObj.transform.parent = SingletonScript<ak_NGUIManager>.Instance.transform.Find ("UIRoot/Camera");
		}
		// Every call reuses the one banner and passes it the achievement.
		bannerObj.GetComponent<ak_AchievementBanner> ().showBanner (achv);
	}
}
