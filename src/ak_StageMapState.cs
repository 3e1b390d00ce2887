/*
 * Runs the stage-selection screen. Init builds six reusable stage cards and routes their clicks to
 * OnClick, which handles each click by the clicked object's name. Reset redraws the cards, star
 * total and lock overlay for the chapter in ak_Global.Instance.CurrentChapterId, then fills the
 * mission panel for currConfig. A card click stores the stage in currConfig and its slot in
 * currentSelect, and later redraws read both. The chapter arrows change the global chapter id and
 * run a coroutine that hides the grid, calls Reset(false) and pops the grid back in, while
 * pageSwitching blocks further switches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using jalriNor.UI;
using jalriNor.Excel;

public class ak_StageMapState : ak_NGUIPanelState {
	/// <summary>
	/// Chapter bounds are compared with the number parsed from ids of the form "chapter{N}". Init
	/// replaces the maximum with the value from game data.
	/// </summary>
	private int MIN_CHAPTER_ID = 1;
	private int MAX_CHAPTER_ID = 1;
	/// <summary>
	/// Card slots per chapter page. Reset hides the slots that a chapter with fewer stages does not
	/// use.
	/// </summary>
	private const int MAX_STAGE_BTN_NUM = 6;
	private string selectedStageId = ""; //default

	/// <summary>
	/// Zero-based slot of the highlighted card, or -1 before any stage is chosen. It is only a slot
	/// index, so initStageButton also compares currConfig.chapter_id before it highlights a card.
	/// </summary>
	private int currentSelect = -1;
	private StageConfig currConfig;
	
	/// <summary>
	/// Player power divided by the stage's required power, set in setMissionDesc. At 1 or above the
	/// button shows START, from 0.8 up to 1 it shows the danger state, and below 0.8 it shows
	/// UPGRADE.
	/// </summary>
	private float currPowerLever = 1f;
	
	private GameObject[] stageButtons;

	/// <summary>
	/// Relative anchor offsets for card i at index i-1: the top row sits at y 0.73 and the bottom
	/// row at y 0.25, in columns at x 0.15, 0.5 and 0.85.
	/// </summary>
	private List<Vector2> level_btn_anchors = new List<Vector2>{
		new Vector2(0.15f,0.73f),
		new Vector2(0.5f,0.73f),
		new Vector2(0.85f,0.73f),
		new Vector2(0.15f,0.25f),
		new Vector2(0.5f,0.25f),
		new Vector2(0.85f,0.25f)
	};
	private static readonly float first_row_level_btn_x = 0.2839506f;
	private List<StageConfig> allStages;
	/// <summary>
	/// Recomputed on every Reset. It is true only if every stage of the shown chapter reports
	/// StageCleared.
	/// </summary>
	private bool chapterClear = true;
	
	public override void Init(){
		
		allStages = ak_GameData.Instance.GetStages();
		MAX_CHAPTER_ID = ak_GameData.Instance.MAX_CHAPTER_ID;
		
		ak_NGUIPrefabHolder pH = new ak_NGUIPrefabHolder("StageMapPanel");
		
		AddHolder (new ak_TopbarHolder("common_topbar",false));
		AddHolder (pH);
		
		// The cards are created once here and reused for every chapter. Reset only refills, shows
		// or hides them.
		stageButtons = new GameObject[MAX_STAGE_BTN_NUM];
		
		GameObject stage_card_Prefab = Resources.Load("Prefabs/UI/level_card") as GameObject;
		Transform parent = GetHolderByName("StageMapPanel").GetComponent<Transform>("level_level/level_container");
		// The loop counts from 1 so that the name suffix is the card number, e.g. "level_button3".
		// OnClick reads that number back with Substring(12).
		for(int i =1 ; i <= MAX_STAGE_BTN_NUM ; i++){
			GameObject stageBtn = Object.Instantiate(stage_card_Prefab) as GameObject;
			stageBtn.name = string.Format("level_button{0}",i);
			stageBtn.transform.parent = parent;
			// Stretch and anchor are bound to the container, so each card's size and its anchor
			// offset are relative to the container and not to the screen.
			stageBtn.GetComponent<UIStretch>().container = parent.gameObject;
			stageBtn.GetComponent<UIAnchor>().container = parent.gameObject;
			stageBtn.GetComponent<UIAnchor>().relativeOffset = level_btn_anchors[i-1];
			stageButtons[i-1] = stageBtn;
			
			// Every NGUIClick inside the card, level_bg included, reports to OnClick, which tells
			// the clicks apart by object name.
			NGUIClick[] nClicks = stageBtn.GetComponentsInChildren<NGUIClick>();
			foreach(NGUIClick nc in nClicks){
				nc.onClick += OnClick;
			}
		}
	}
	
	public override void OnClick(GameObject go, object obj){
		// Clicks are ignored while another state is current, e.g. while a dialog opened from this
		// screen is on top.
		if(DoodleLegion.Instance.UICurrent() != this){
			return;
		}

		string currentChapterId = ak_Global.Instance.CurrentChapterId;
		// Chapter ids are "chapter" followed by the number, so Substring(7) skips the seven
		// letters: "chapter3" gives 3.
		int currentChapterNumber = int.Parse(currentChapterId.Substring(7));
		Debug.Log("ak_StageMapState------OnClick = " + currentChapterNumber);
		switch(go.name){
			case "level_chapterSelect_before":
			case "level_chapterSelect_after":
				int dire = go.name.Equals("level_chapterSelect_before")?-1:1;
				// No switch is made while the page animation runs or when the arrow points past a
				// bound. The sprite checks in Reset hide those arrows as well.
				if(pageSwitching || (dire == -1 && currentChapterNumber == MIN_CHAPTER_ID) || (dire == 1 && currentChapterNumber == MAX_CHAPTER_ID) ){
					return;
				}
				currentChapterNumber += dire;
				// The result is clamped into the bounds as well, so the id written below always
				// names a chapter from MIN_CHAPTER_ID to MAX_CHAPTER_ID.
				if(currentChapterNumber < MIN_CHAPTER_ID){
					currentChapterNumber = MIN_CHAPTER_ID;
				}
				if(currentChapterNumber > MAX_CHAPTER_ID){
					currentChapterNumber = MAX_CHAPTER_ID;
				}
				// The rest of the screen compares and looks up chapters by this exact string.
				ak_Global.Instance.CurrentChapterId = string.Format("chapter{0}",currentChapterNumber);
				// The before arrow passes 1 and the after arrow passes -1. hideLast therefore
				// slides the grid toward x 0.6 or x 0.4 while fading it, before the new chapter is
				// drawn.
				swithChapterEffect(go.name.Equals("level_chapterSelect_before")?1:-1);
				SoundManager.Instance.PlayEffect("system_page", true);
				break;
			case "level_bg":
				// The clicked level_bg sits inside level_level inside the card, so parent.parent
				// is the card. Substring(12) drops "level_button": level_button4 gives 4, which
				// selects stages[3].
				int index = int.Parse(go.transform.parent.parent.name.Substring(12));
				List<StageConfig> stages = ak_GameData.Instance.GetChapterStages(currentChapterId);
				currConfig = stages[index -1];
				// The highlight is removed from the previously selected slot before the new slot
				// is highlighted, so only one card shows the selected sprite.
				if(currentSelect != -1 && currConfig.chapter_id.Equals(currentChapterId)){
					setCardSelect(stageButtons[currentSelect],false);
				}
				currentSelect = index -1;
				setCardSelect(stageButtons[currentSelect],true);
				setMissionDesc(currConfig);
				
				// Handler starts the coroutine, which replays the mission panel's slide-in tween
				// for the new selection.
				Handler.Instance.StartCoroutine(changeLevelEffectC());
				SoundManager.Instance.PlayEffect("system_button");
				break;
			case "level_yellow":
				// StageStart shows its own energy dialog when energy runs short. Any failure skips
				// the start sound.
				if(!StageStart(currConfig)){
					break;
				}
				SoundManager.Instance.PlayEffect("system_pressStart");
				break;
			case "level_red":
				// The count of item04 is compared with the stage's energy cost. With too little,
				// the energy dialog opens instead of the warning dialog.
				if(ak_GameData.Instance.GetItemConfig("item04").count < currConfig.energy_count){
					DoodleLegion.Instance.UINext<ak_EnergyDialog>();
					break;;
				}
				
				DoodleLegion.Instance.UINext<ak_WarningDialog>(currConfig);
				break;
			case "level_green":
				DoodleLegion.Instance.UINext<ak_WeaponUpgradeState>();
				SoundManager.Instance.PlayEffect("system_button");
				break;
			default:
				break;
		}
		
	}
	
	/// <summary>
	/// Starts a stage only if the config is non-null, the stage is opened and UseEnergy succeeds,
	/// so energy is spent only for an opened stage. On success it records the chapter and stage,
	/// shows the loading state, passes level_file as the scene parameter and loads PlayingScene
	/// asynchronously through LoadingScene. It returns false without side effects for a null or
	/// locked stage.
	/// </summary>
	public static bool StageStart(StageConfig config){
		
		if(config == null){
			return false;
		}
		
		if(!ak_GameData.Instance.StageOpened(config)){
			//level is locked
			return false;
		}
		
		if(!ak_GameData.Instance.UseEnergy(config.energy_count)){
			DoodleLegion.Instance.UINext<ak_EnergyDialog>();
			return false;
		}
		
		ak_Global.Instance.CurrentChapterId = config.chapter_id;
		ak_Global.Instance.CurrentStageId = config.id;
		string sceneName = config.level_file;

		DoodleLegion.Instance.UINext<ak_LoadingState>();
		// The parameter is keyed by scene name, so the playing scene can look up which level file
		// to load.
		jalriNor.Cs.Singleton<jalriNor.Unity.Scenes.SceneManager>.Instance.SetSceneParam("PlayingScene",new MySceneParam(sceneName));
		DoodleLegion.Instance.SceneLoadAsync("PlayingScene","LoadingScene");

		Debug.Log("广告 进入到游戏页面");

		ak_MenuState.getInstance().loadBannerAd(false);

		return true;
	}
	public override void HideAds()
	{
		DoodlePlatform.HideFeatureview();
	}

	public override void ShowAds()
	{
		DoodlePlatform.ShowFeatureviewRect(DoodlePlatform.LAND_BOTTOM_LEFT);
	}
	/// <summary>
	/// messages.Length decides the mode. An empty call is a fresh entry that may choose a default
	/// stage and turns on the camera blur. The chapter switch calls Reset(false), which passes one
	/// message and only redraws.
	/// </summary>
	public override void Reset (params object[] messages)
	{
		base.Reset (messages);
		
		string forceCheckStage = string.Empty;
		MainSceneParam msP = 
			jalriNor.Cs.Singleton<jalriNor.Unity.Scenes.SceneManager>.Instance.GetSceneParam(jalriNor.Cs.Singleton<jalriNor.Unity.Scenes.SceneManager>.Instance.GetCurrentSceneName()) as MainSceneParam;
		// A scene parameter whose NextState is "stagemap" names the stage that was just cleared.
		// The parameter is cleared right after it is read, so the clear animation plays on one
		// redraw only.
		if(msP != null && msP.NextState == "stagemap"){
			forceCheckStage = msP.CurrentCleared;
			jalriNor.Cs.Singleton<jalriNor.Unity.Scenes.SceneManager>.Instance.SetSceneParam(jalriNor.Cs.Singleton<jalriNor.Unity.Scenes.SceneManager>.Instance.GetCurrentSceneName(),null);
		}
		
		ak_TopbarHolder tbh = (ak_TopbarHolder) GetHolderByName("common_topbar");
		tbh.ResetView();
		
		
		ak_NGUIPrefabHolder nh = GetHolderByName("StageMapPanel");
		if(messages.Length == 0){
			// With no stage selected yet, GetMaxStage supplies the default. Its chapter becomes
			// current, and its position in that chapter's list becomes the selected slot.
			if(currConfig == null){
				currConfig = ak_GameData.Instance.GetMaxStage();
				ak_Global.Instance.CurrentChapterId = currConfig.chapter_id;
				List<StageConfig> stages = ak_GameData.Instance.GetChapterStages(currConfig.chapter_id);
				for(int i =0 ; i< stages.Count;i++){
					if(stages[i].id.Equals(currConfig.id)){
						currentSelect=  i;
						break;
					}
				}
			}
			ak_DisplaySceneCamreRot.Instance.rotate = false;
			ak_DisplaySceneCamreRot.Instance.GetComponentInChildren<SimpleBlurEffect>().enabled = true;
			SimpleBlurEffect.setBlurActive(true);
		}
		
		
		
		string currChapterId = ak_Global.Instance.CurrentChapterId; //current
	
		List<StageConfig> stagesForChapter = ak_GameData.Instance.GetChapterStages(currChapterId);
		
		nh.GetComponent<UILabel>("level_level/level_chapter/level_chapter99").text = currChapterId.ToUpper();
		
		int chapterStar = 0;
		chapterClear = true;
		// calcStarCount adds the three star bits of each stage. A single stage that is not cleared
		// sets chapterClear to false.
		for(int i = 0 ; i < stagesForChapter.Count ; i++){
			chapterStar+= calcStarCount(stagesForChapter[i].star_completed);
			if(!stagesForChapter[i].StageCleared()){
				chapterClear = false;
			}
		}
		string starCount = string.Format("x{0}",chapterStar);
		nh.GetComponent<UILabel>("level_level/level_chapter/level_allstar/level_allstar_num").text = starCount;
		
		// The chapter counts as unlocked when its first stage is opened. If it is locked, every
		// card is hidden and the lock overlay below is shown instead.
		bool chapterUnlocked = stageOpened(stagesForChapter[0]);
		
		for(int i = 0 ; i< stagesForChapter.Count; i++){

			if(chapterUnlocked){
				initStageButton(stageButtons[i],stagesForChapter[i],i,stageOpened(stagesForChapter[i]));
				
				if(string.IsNullOrEmpty(forceCheckStage)){
					continue;
				}
				//如果强制检查，则进行强制渲染
				if(forceCheckStage == stagesForChapter[i].id) {	
					TweenScale ts = GetComponent<TweenScale>(stageButtons[i],"level_clear");
					ts.ResetToBeginning();
					ts.enabled = true;
					ts.GetComponent<UISprite>().enabled = false; //先关掉面片
					Handler.Instance.HandleDelay(delegate(Handler.Message message) {
						ts.GetComponent<UISprite>().enabled = true; //延迟0.3再开启面片
					},0.3F);
				}

			}else{
				stageButtons[i].SetActiveRecursively(false);
			}

		}
		// Slots beyond the chapter's stage count are hidden, e.g. a chapter of four stages hides
		// slots 4 and 5.
		for(int i = stagesForChapter.Count;i < stageButtons.Length;i++){
			stageButtons[i].SetActiveRecursively(false);
		}
		
		nh.GetComponent<Transform>("level_level/level_container/level_chapter_lock").gameObject.SetActiveRecursively(!chapterUnlocked);
		int currCid = int.Parse(currChapterId.Substring(7));
		// The tip names the previous chapter, e.g. chapter3 shows "CHAPTER 2".
		nh.GetComponent<UILabel>("level_level/level_container/level_chapter_lock/lock_tip").text = string.Format("UNLOCK UNTILL CHAPTER {0} \nCLEARED",currCid-1);
		
		// The arrows and their text sprites are hidden at the first and last chapter, matching the
		// bounds check in OnClick.
		nh.GetComponent<UISprite>("level_level/level_chapterSelect/level_chapterSelect_before").enabled = currCid != MIN_CHAPTER_ID;
		nh.GetComponent<UISprite>("level_level/level_chapterSelect/level_chapterSelect_after").enabled = currCid != MAX_CHAPTER_ID;
		
		nh.GetComponent<UISprite>("level_level/level_chapterSelect/level_chapterSelect_before_tex").enabled = currCid != MIN_CHAPTER_ID;
		nh.GetComponent<UISprite>("level_level/level_chapterSelect/level_chapterSelect_after_tex").enabled = currCid != MAX_CHAPTER_ID;

		setMissionDesc(currConfig);
		AkTutorialManager.Instance.StartTutorial<StageMap1>();
	}
	
	/// <summary>
	/// The getter always returns the menu state, whatever was assigned, so going back from this
	/// screen leads to ak_MenuState.
	/// </summary>
	public override IUIState LastState {
		get {
			return ak_NGUIManager.Instance.GetState(typeof(ak_MenuState).Name);
		}
		set {
			base.LastState = value;
		}
	}
	
	/// <summary>
	/// Counts the set bits among the three low star bits, clearing the lowest set bit on each pass.
	/// Example: 0x0D &amp; 0x07 = 5 (binary 101), and two passes give 2.
	/// </summary>
	private int calcStarCount(int starNum){
		int count = 0;
		starNum = starNum & 0x07;
		while(starNum != 0){
			starNum &= starNum -1;
			count++;
		}
		return count;
	}
	
	/// <summary>
	/// Shows the card and fills it from config. The level_level part is active only when open is
	/// true. The card is highlighted only when it is open, its slot equals currentSelect and its
	/// chapter matches currConfig's.
	/// </summary>
	public void initStageButton(GameObject btn,StageConfig config,int btnIndex,bool open = true){

		if(btn == null){
			return;
		}
		btn.SetActiveRecursively(true);
		UILabel title = GetComponent<UILabel>(btn,"level_title");

		title.text = config.name;
		GetComponent<Transform>(btn,"level_level").gameObject.SetActiveRecursively(open);

		bool isSelected ;
		isSelected = open && currentSelect == btnIndex && currConfig.chapter_id.Equals(config.chapter_id);

		setCardSelect(btn,isSelected);

		int star = config.star_completed ;

		// Bit i of star_completed shows star i+1. Example: a value of 5 shows stars 1 and 3.
		for (int i = 0; i < 3; i++) {
			string path = string.Format("level_level/level_star_level{0}/level_star_level",i+1);
			GameObject sLeve = GetComponent<UIWidget>(btn,path).gameObject;
			sLeve.SetActiveRecursively((star & 1<<i) != 0);
		}

		// Bit 0x08 shows the clear badge. IsFullStar decides between the clear2 and clear sprites.
		bool allCleared = (config.star_completed & 0x08) != 0 ;
		GetComponent<UISprite>(btn,"level_clear").gameObject.SetActiveRecursively(allCleared);
		
		if(StageConfig.IsFullStar(config.star_completed)){
			GetComponent<UISprite>(btn,"level_clear").spriteName = "clear2";
		}else{
			GetComponent<UISprite>(btn,"level_clear").spriteName = "clear";
		}
		
		setLevelPic(btn,config);
		

	}
	
	/// <summary>
	/// Selection is shown by swapping which of the two sprites is enabled: the plain background or
	/// the select frame.
	/// </summary>
	private void setCardSelect(GameObject card,bool selected){
		GetComponent<UISprite>(card,"level_level/level_bg").enabled = !selected;
		GetComponent<UISprite>(card,"level_levelselect/level_select").enabled = selected;
	}
	
	/// <summary>
	/// The first block tag that matches, checked in the order g1, g4, g5, g2, picks the picture
	/// pair for the open and locked views. If none matches, both sprites keep the names they were
	/// last given.
	/// </summary>
	private void setLevelPic(GameObject btn,StageConfig config){
		if(config.stage_blocks.Contains("scene-g1")){
			GetComponent<UISprite>(btn,"level_level/level_pic").spriteName = "level_pic1";
			GetComponent<UISprite>(btn,"level_levellock/level_pic2").spriteName = "level_pic2";
		}else if(config.stage_blocks.Contains("scene-g4")){
			GetComponent<UISprite>(btn,"level_level/level_pic").spriteName = "level_pic5";
			GetComponent<UISprite>(btn,"level_levellock/level_pic2").spriteName = "level_pic6";
		}else if(config.stage_blocks.Contains("scene-g5")){
			GetComponent<UISprite>(btn,"level_level/level_pic").spriteName = "level_pic7";
			GetComponent<UISprite>(btn,"level_levellock/level_pic2").spriteName = "level_pic8";
		}else if(config.stage_blocks.Contains("scene-g2")){
			GetComponent<UISprite>(btn,"level_level/level_pic").spriteName = "level_pic3";
			GetComponent<UISprite>(btn,"level_levellock/level_pic2").spriteName = "level_pic4";
		}
	}
	
	private void setMissionDesc(StageConfig config){
		GameObject go = GetHolderByName("StageMapPanel").GetComponent<UIWidget>("level_missionmessage_panel").gameObject;
		
		// The chapter number comes from currConfig and the stage number from currentSelect.
		// Chapter 3 with slot 1 gives the title "3-2 " followed by the stage name.
		string currentChapterId = currConfig.chapter_id;
		int currentChapterNumber = int.Parse(currentChapterId.Substring(7));
		
		string title = string.Format("{0}-{1} {2}",currentChapterNumber,currentSelect +1,config.name);
		
		GetComponent<UILabel>(go,"level_missioninfo/level_mission_title").text = title;
		GetComponent<UILabel>(go,"level_missioninfo/level_detial").text = config.description;
		
		string[] conds = config.star_conds.Split(',');
		
		// Each comma-separated condition id fills row i+1. Bit i of star_completed marks that star
		// as earned, which dims the text to alpha 0.55 and uses the star_level icon.
		for(int i = 0; i< conds.Length ; i++){
			StarCondConfig sConfig = ak_GameData.Instance.GetStarCond(conds[i]);
			
			string path = string.Format("level_missioninfo/level_mission{0}/level_info{1}",i+1,i+1);
			UILabel uiLabel = GetComponent<UILabel>(go,path);
			if(sConfig == null){
				uiLabel.text = "XXX : star cond is NULL";
				continue;
			}
			uiLabel.text = sConfig.ui_description;
			Color color = uiLabel.color;

			if( (config.star_completed & (1<<i)) != 0  ){
				color.a = 0.55f;
			}else{
				color.a = 1f;
			}
			
			uiLabel.color = color;
			
			string path2 = string.Format("level_missioninfo/level_mission{0}/level_star_icon2",i+1);
			UISprite sprite = GetComponent<UISprite>(go,path2);
			string spriteName = (config.star_completed & (1<<i)) == 0?"star_icon2":"star_level";
			if(!sprite.spriteName.Equals(spriteName)){
				sprite.spriteName = spriteName;
			}
			
		}
		
		string[] rews = config.reward_base.Split(',');
		
		// Base rewards fill the money label for item01 and the exp label for item03. Ids with no
		// RewardConfig are skipped.
		for(int i = 0; i< rews.Length; i ++){
			RewardConfig rConfig = ak_GameData.Instance.GetRewardConfig(rews[i]);
			if(rConfig == null){continue;}
			
			ItemConfig iConfig = ak_GameData.Instance.GetItemConfig(rConfig.reward_type);
			if(iConfig.id.Equals("item01")){
				GetComponent<UILabel>(go,"level_reword/level_silverreword/level_money/level_numberm").text = "x" + rConfig.count;
			}else if(iConfig.id.Equals("item03")){
				GetComponent<UILabel>(go,"level_reword/level_silverreword/level_exp/level_numbere").text = "EXP x" + rConfig.count;
			}
			
		}
		
		string[] rews2 = config.reward_ex.Split(',');
		
		// Extra rewards fill only the gold label, for item02.
		for(int i = 0; i< rews2.Length; i ++){
			RewardConfig rConfig = ak_GameData.Instance.GetRewardConfig(rews2[i]);
			if(rConfig == null){continue;}
			
			ItemConfig iConfig = ak_GameData.Instance.GetItemConfig(rConfig.reward_type);
			if(iConfig.id.Equals("item02")){
				GetComponent<UILabel>(go,"level_reword/level_goldreword/level_gold/level_numberg").text = "x" + rConfig.count;
			}
			
		}

		#region 完美通关获取宝箱
		// The chest marker appears only when all three star bits are set (0x07).
		bool gettingBox = (currConfig.star_completed & 0x07) == 0x07;
		UISprite getting = GetComponent<UISprite>(go,"level_reword/level_goldreword/level_getting");
		getting.gameObject.SetActiveRecursively(gettingBox);
		#endregion

		#region POWER LEVEL
		int power = GameContext.Instance.GetKvPref<int>("player_power");
		int needPower = config.power;
		
		// Example: power 850 against a required 1000 gives 0.85, which picks the middle branch and
		// the [9c8c35] colour.
		currPowerLever = (float)power / needPower;
		ak_NGUIPrefabHolder holder = GetHolderByName("StageMapPanel");
		UILabel powerReqLevel = GetComponent<UILabel>(go,"level_powerNeeded/level_number");
		powerReqLevel.text = string.Format("{0}/{1}",power,needPower);
		
		UILabel start_label = holder.GetComponent<UILabel>("level_missionmessage_panel/level_bunnon/level_start_label");
		UILabel energy_cost = holder.GetComponent<UILabel>("level_missionmessage_panel/level_bunnon/level_energy_cost");
		energy_cost.text = "-" + config.energy_count;
		string txtC = "[ff0000]";
		if(currPowerLever >= 1){
			txtC = "[7cd500]";
			start_label.color = new Color(0.192f,0.137f,0);
			start_label.text = "START!";
			energy_cost.color = new Color(0.192f,0.137f,0);
			
			start_label.enabled = true;
			start_label.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.35f,0.5f);

			start_label.GetComponent<UIAnchor>().enabled = true;

			holder.GetGameObject("level_missionmessage_panel/level_bunnon/level_danger_start").SetActiveRecursively(false);
			holder.GetGameObject("level_missionmessage_panel/level_bunnon/level_energy_cost").SetActiveRecursively(true);
			
		}else if(currPowerLever >= 0.8f){
			txtC = "[9c8c35]";
			energy_cost.color = Color.white;
			
			start_label.enabled = false;

			holder.GetGameObject("level_missionmessage_panel/level_bunnon/level_danger_start").SetActiveRecursively(true);
			holder.GetGameObject("level_missionmessage_panel/level_bunnon/level_energy_cost").SetActiveRecursively(true);
			
		}else{
			txtC="[ff0000]";
			
			start_label.color = Color.white;
			start_label.text = "UPGRADE";

			start_label.enabled = true;
			start_label.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.5f,0.5f);

			start_label.GetComponent<UIAnchor>().enabled = true;

			holder.GetGameObject("level_missionmessage_panel/level_bunnon/level_danger_start").SetActiveRecursively(false);
			holder.GetGameObject("level_missionmessage_panel/level_bunnon/level_energy_cost").SetActiveRecursively(false);
		}
		powerReqLevel.color = Color.white;
		// NGUI colour markup wraps only the player's power, and [-] ends the colour, e.g.
		// "[7cd500]1200[-]/1000".
		powerReqLevel.text = string.Format("{0}{1}[-]/{2}",txtC,power,needPower);
		
		// The three button variants use the same thresholds as above, so exactly one of them is
		// active.
		holder.GetComponent<UIWidget>("level_missionmessage_panel/level_bunnon/level_start").gameObject.SetActiveRecursively(currPowerLever >= 1);
		holder.GetComponent<UIWidget>("level_missionmessage_panel/level_bunnon/level_dangers").gameObject.SetActiveRecursively(currPowerLever < 1 && currPowerLever >= 0.8 );
		holder.GetComponent<UIWidget>("level_missionmessage_panel/level_bunnon/level_upgrade").gameObject.SetActiveRecursively(currPowerLever < 0.8 );
		#endregion	
	}

	/// <summary>
	/// Restarts the panel's TweenAnchor from its start pose and waits for its duration plus one
	/// frame.
	/// </summary>
	private IEnumerator changeLevelEffectC(){
		GameObject go = GetHolderByName("StageMapPanel").GetGameObject("level_missionmessage_panel");
		TweenAnchor ta = go.GetComponent<TweenAnchor>();
		ta.ResetToBeginning();
		ta.enabled = true;
		ta.PlayForward();
		yield return new WaitForSeconds(ta.duration);
		yield return null;
	}
	
	private bool stageOpened (StageConfig stage)
	{
		return ak_GameData.Instance.StageOpened(stage);
	}
	
	
	//页面切换
	private	bool pageSwitching = false;
	private static readonly float hideTime = 0.2f;
	private static readonly float popTime = 0.15f;
	/// <summary>
	/// pageSwitching is set for the whole coroutine, so repeated arrow clicks during the animation
	/// start no second switch.
	/// </summary>
	private void swithChapterEffect(int direction){
		if(pageSwitching){
			return;
		}
		Handler.Instance.StartCoroutine(swithChapterEffectC(direction));
	}
	private IEnumerator swithChapterEffectC(int direction){
		pageSwitching = true;
		hideLast(direction);
		// The extra 0.02 s lets the hide tweens finish before Reset redraws the cards for the new
		// chapter out of sight.
		yield return new WaitForSeconds(hideTime + 0.02f);
		Reset(false);
		yield return null;
		// The container anchor goes back to its resting 0.5, 0.42, undoing the sideways offset
		// that hideLast tweened to.
		GetHolderByName("StageMapPanel").GetComponent<UIAnchor>("level_level/level_container").relativeOffset.x=  0.5f;
		GetHolderByName("StageMapPanel").GetComponent<UIAnchor>("level_level/level_container").relativeOffset.y= 0.42f;
		yield return null;
		popCurrent();
		yield return new WaitForSeconds(popTime + 0.02f);
		pageSwitching = false;
	}
	
	private void hideLast(int direction){
		Transform tf = GetHolderByName("StageMapPanel").GetComponent<Transform>("level_level/level_container");
		// UITweener.Begin starts a tween of the given duration on the container: the move from the
		// resting anchor by 0.1 per unit of direction, and a fade to transparent.
		TweenAnchor ta = UITweener.Begin<TweenAnchor>(tf.gameObject,hideTime);
		ta.from = new Vector2(0.5f,0.42f);
		ta.to = new Vector2(0.5f + direction * 0.1f , 0.42f);
		
		TweenAlpha tat = UITweener.Begin<TweenAlpha>(tf.gameObject,hideTime);
		tat.from = 1;
		tat.to = 0;
		
	}
	
	private void popCurrent(){
		Transform tf = GetHolderByName("StageMapPanel").GetComponent<Transform>("level_level/level_container");
		// The new page grows from half size to full size while fading in.
		TweenScale ts = UITweener.Begin<TweenScale>(tf.gameObject,popTime);
		ts.from = 0.5f * Vector3.one;
		ts.to = Vector3.one;
		
		TweenAlpha tat = UITweener.Begin<TweenAlpha>(tf.gameObject,popTime);
		tat.from = 0;
		tat.to = 1;
		
	}

}
