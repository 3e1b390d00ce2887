/*
 * Runs one stage session in a Unity scene: it loads the stage, prepares the player, bows and
 * arrows, tracks enemies and shot statistics, and drives the playing state through waiting,
 * playing, paused, completed and failed. Awake reads the stage config and saved data and leaves
 * the state at Waiting. Init, or its coroutine form initC, then loads the stage, collects enemies
 * from every wave and starts play. Other components query it for targets, shooting and drag
 * permissions, and the current bow. The end-of-stage handlers show the result UI after a short
 * delay and stop game time.
 */
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Unity;
using System.Collections;
using System.Collections.Generic;
using jalriNor.Unity.Scenes;
using jalriNor.Cs;
using Object = UnityEngine.Object;

public class ak_InGameManager : SingletonScript<ak_InGameManager> {
	[HideInInspector]
	public ak_PlayingStateEnum playingState;

	[HideInInspector]
	public GameObject player;

	public string CurrentStageId = string.Empty;

	public ak_WaveManager WaveManager;

	public ak_Enemy CurrentEnemy;

	/// <summary>
	/// Filled by initEnemys from every wave's spawn points; the lookup and range queries below all
	/// scan this list.
	/// </summary>
	public List<ak_Enemy> enemies;

	public List<ak_ShootStrategy> BowList;

	public UpgradeConfig BowUpgrade;

	private GameObject CurrentBow;

	private ak_ShootStrategy CurrentShootStrategy;

	public List<ak_ArrowInfo> ArrowList;

	/// <summary>
	/// Used as an index into both ArrowList and BowList, so the arrow at position i is shot with
	/// the bow at position i.
	/// </summary>
	public int CurrenArrowIndex;

	public ArrowType CurrentArrowType;

	public Dictionary<ArrowType, UpgradeConfig> ArrowUpgrades;

	public List<int> CurrentArrowList;

	public ak_SkillInfo CurrentSkill;

	/// <summary>
	/// Static, so it keeps its value across scene loads; initC sets it false at its start and true
	/// only once the whole sequence has finished.
	/// </summary>
	public static bool inited;

	public ak_Timer timer;

	public bool UseSpecialArrow;

	/// <summary>
	/// Init copies the stage's star_completed into both this field and TmpStarNum, so before play
	/// they hold the same value.
	/// </summary>
	public int LastStarNum;

	public int TmpStarNum;

	private int killFoundCount;

	private int totalShootCount;

	private int hitShootCount;

	private int headShootCount;

	private EnemyParament enemyPropertys;

	[HideInInspector]
	public bool EditMode;

	public EnemyParament EnemyPropertys
	{
		get {return enemyPropertys; }
		set { enemyPropertys = value; }
	}


	public override void Awake()
	{
		base.Awake();
		player = GameObject.FindGameObjectWithTag("Player");
		
		// SetCarriedArrows must run before setArrowProperty, which reads CurrentArrowList.
		SetCarriedArrows();
		setArrowProperty();
		setSkillInfo();

		// The stage number is everything after the first five characters; for example "stage1"
		// gives "1" and the parameter name "enemy_level_1". A remainder that is not an integer
		// makes int.Parse throw.
		var stageNumber = int.Parse(ak_Global.Instance.CurrentStageId.Substring(5));
		var enemyParamentName = string.Format("enemy_level_{0}", stageNumber);
		EnemyPropertys = ak_GameData.Instance.GetEnemyParament(enemyParamentName);
		BowUpgrade = ak_GameData.Instance.GetEquipedBowUpgrade();
		// Needs player from the tag lookup above; a missing Player tag fails here.
		ak_WeaponUpgradeState.SetBowTex(ak_GameData.Instance.GetEquipedBowInfo(),player.GetComponent<ak_Player>().BowCamera.BowController.transform);

		WaitingForPlay();

		// Subscribing here and unsubscribing in OnDestroy keeps the shared timer from calling into
		// a destroyed manager.
		timer = TimerManager.Instance.GetTimer("GamePlay");
		timer.onTimerEvent += OnTimerEvent;
	}
	
	// Use this for initialization
	void Start () {
		UseSpecialArrow = false;

		// Shot and kill counters start at zero for each scene instance; GetHitRate reads the shot
		// counters.
		killFoundCount = 0;
		totalShootCount = hitShootCount = 0;
		headShootCount = 0;
	}
	
	void Update()
	{
		if(timer != null) {
			// Copies the timer every frame, so the context value stays current even between the
			// timer's own OnUpdate events.
			GameContext.Instance.og_time_used = (int)timer.currentTime;
		}
		
	}
	void OnDestroy()
	{
		timer.Stop();
		timer.currentTime = -1;
        timer.onTimerEvent -= OnTimerEvent;
		
		// Pause and stage end set timeScale to 0; restoring it here keeps the next scene from
		// starting frozen.
		Time.timeScale = 1;
	}

	private void setSkillInfo()
	{
		StageConfig stgeConfig = ak_Global.Instance.GetCurrStageConfig();
		if(stgeConfig == null) {
			// A missing stage config falls back to the Defend skill with 999 as its second value.
			CurrentSkill = new ak_SkillInfo(SkillType.Defend, 999);
			return;
		}
		var skillInfo = stgeConfig.skill.Split('_');

		// A single value such as "3" is parsed as a float and truncated, with 999 as the second
		// value. "2_5" gives type 2 and value 5; extra parts after the second are ignored.
		if(skillInfo.Length == 1) {
			CurrentSkill = new ak_SkillInfo((SkillType)(int)float.Parse (skillInfo[0]), 999);
		}
		if(skillInfo.Length >= 2)
		{
			CurrentSkill = new ak_SkillInfo((SkillType)int.Parse (skillInfo[0]), int.Parse (skillInfo[1]));
		}
	}

	public void SetCarriedArrows()
	{
		StageConfig stgeConfig = ak_Global.Instance.GetCurrStageConfig();
		if(stgeConfig == null) {
			// Without a stage config the player carries the normal and explosive arrows.
			CurrentArrowList = new List<int>{(int)ArrowType.NormalShot, (int)ArrowType.ExplosiveShot};
			return;
		}
		CurrentArrowList = new List<int>();
		// A comma-separated list of integer arrow types; for example "1,3" gives [1, 3]. Every
		// entry must parse as an int.
		var arrowTypes = stgeConfig.arrow_types.Split(',');
		for(int i=0;i<arrowTypes.Length;i++)
		{
			CurrentArrowList.Add(int.Parse(arrowTypes[i]));
		}
	}

	void setArrowProperty()
	{
		// NormalShot is always added first; a type listed again in arrow_types just sets its entry
		// again.
		ArrowUpgrades = new Dictionary<ArrowType, UpgradeConfig>();
		ArrowUpgrades.Add(ArrowType.NormalShot, ak_GameData.Instance.GetArrowUpgrade(ArrowType.NormalShot));
		for(int i=0;i< CurrentArrowList.Count;i++)
		{
			ArrowType type = (ArrowType)CurrentArrowList[i];
			ArrowUpgrades[type] = ak_GameData.Instance.GetArrowUpgrade(type);
		}
	}

	public void Init()
	{
		// Init does in one frame what initC spreads over several.
		ak_NGUIManager.Instance.GetState<ak_PlayingState>();
		loadArrowFactoryAndObjectPool();

		MySceneParam sceneParam = SceneManager.Instance.GetSceneParam(SceneManager.Instance.GetCurrentSceneName()) as MySceneParam;
		if(sceneParam != null)
		{
			CurrentStageId = sceneParam.StageId;
			// Below mid-tier hardware the requested stage is replaced by one fixed stage id.
			if(!SysInfoManager.IsSysLevelHighOrMid) {
				CurrentStageId = "RC1_special_01";
			}
			ak_StageLoader.Instance.StageId = CurrentStageId;
			ak_StageLoader.Instance.Init ();
			WaveManager = ak_StageLoader.Instance.WaveManager;
		}
		// Without a stage the rest of the setup would dereference WaveManager, so Init stops here
		// and DidInitDoneCallback is never raised.
		if(WaveManager == null) {
			Debug.LogError("Stage init failed, waveManager is null");
			return;
		}

		ak_Player playerComponent = player.GetComponent<ak_Player>();
		playerComponent.Init();
		playerComponent.InitPosition(WaveManager.StageStartPosition);

		ArrowList = ak_Singleton<ak_GlobalConfig>.Instance().ArrowList;
		// The first configured arrow becomes current; SwitchToArrowAt(0) below depends on
		// ArrowList and BowList both being non-empty.
		CurrentArrowType = (ArrowType)ak_Singleton<ak_GlobalConfig>.Instance().ArrowList[0].type;
		BowList = new List<ak_ShootStrategy>();
		Transform bowHolder = playerComponent.BowCamera.transform.GetChild(0);
		// Only direct children of the bow camera's first child that carry an ak_ShootStrategy
		// become bows, in hierarchy order. That order must match ArrowList.
		for(int i=0;i<bowHolder.childCount;i++)
		{
			ak_ShootStrategy strategy = bowHolder.GetChild(i).GetComponent<ak_ShootStrategy>();
			if(strategy != null)
			{
				BowList.Add(strategy);
			}
		}

		CurrentEnemy = null;
		initEnemys();

		StageConfig currentStage = ak_Global.Instance.GetCurrStageConfig();
		if(currentStage != null) {
			LastStarNum = currentStage.star_completed;
			TmpStarNum = currentStage.star_completed;
			// The tutorial start event fires only on stage1 while it has not yet been cleared.
			if(currentStage.id.Equals("stage1") && !currentStage.StageCleared()) {
				FlurryLogger.Instance.Tutorial_Start();
			}
			FlurryLogger.Instance.Level_Begin(currentStage.id);
		}

		GameContext.Instance.OgReset();
		// The arrow and bow are chosen before play starts, so CurrentShootStrategy is set by the
		// time CanShoot can pass.
		SwitchToArrowAt(0);
		StartPlaying ();
		WaveManager.WakeUp();
		timer.Start(3000);
		if(DidInitDoneCallback != null) {
			DidInitDoneCallback();
		}
	}

	IEnumerator initC()
	{
		inited = false;

		// Low-tier devices get extra pauses between heavy steps. Every other step yields at least
		// one frame so loading is split across frames.
		if(!SysInfoManager.IsSysLevelHighOrMid) yield return new WaitForSeconds (0.3f);
		yield return null;
		
		loadArrowFactoryAndObjectPool();
		yield return null;
		
		if(!SysInfoManager.IsSysLevelHighOrMid) yield return new WaitForSeconds (0.3f);

		MySceneParam param = SceneManager.Instance.GetSceneParam(SceneManager.Instance.GetCurrentSceneName()) as MySceneParam;
		if(param != null)
		{
			CurrentStageId = param.StageId;
			if(!SysInfoManager.IsSysLevelHighOrMid) {
				CurrentStageId = "RC1_special_01";
			}
			ak_StageLoader.Instance.StageId = CurrentStageId;
			ak_StageLoader.Instance.Init ();
			WaveManager = ak_StageLoader.Instance.WaveManager;
		}
		if(!SysInfoManager.IsSysLevelHighOrMid) yield return new WaitForSeconds (0.5f);
		yield return null;

		ak_NGUIManager.Instance.GetState<ak_PlayingState>();
		if(WaveManager == null) {
			Debug.LogError("Stage init failed, waveManager is null");
			// Ends the coroutine with inited still false.
			yield break;
		}

		player.GetComponent<ak_Player>().Init();
		if(WaveManager != null) {
			player.GetComponent<ak_Player>().InitPosition(WaveManager.StageStartPosition);
		}

		ArrowList = ak_Singleton<ak_GlobalConfig>.Instance().ArrowList;
		CurrentArrowType = (ArrowType)ak_Singleton<ak_GlobalConfig>.Instance().ArrowList[0].type;
		BowList = new List<ak_ShootStrategy>();
		Transform bowCamera = player.GetComponent<ak_Player>().BowCamera.transform;
		Transform bowHolder = bowCamera.GetChild(0);
		Transform child = null;
		for(int i=0;i<bowHolder.childCount;i++)
		{
			child = bowHolder.GetChild(i);
			if(child.GetComponent<ak_ShootStrategy>() != null)
			{
				BowList.Add(child.GetComponent<ak_ShootStrategy>());
			}
		}
		yield return null;

		CurrentEnemy = null;
		initEnemys();
		yield return null;

		StageConfig stageCfg = ak_Global.Instance.GetCurrStageConfig();
		if(stageCfg != null) {
			LastStarNum = stageCfg.star_completed;
			TmpStarNum = stageCfg.star_completed;
			if(stageCfg.id.Equals("stage1")) {	//it's the first time entering stage1 ?
				if(!stageCfg.StageCleared()) {
					FlurryLogger.Instance.Tutorial_Start();
				}
			}
			FlurryLogger.Instance.Level_Begin(stageCfg.id);
		}

		GameContext.Instance.OgReset();
		SwitchToArrowAt(0);
		StartPlaying ();
		if(WaveManager != null) {
			WaveManager.WakeUp();
		}
		timer.Start(3000);
		if(DidInitDoneCallback != null) {
			DidInitDoneCallback();
		}
		inited = true;


		yield break;
	}

	void loadArrowFactoryAndObjectPool()
	{
		// Both prefabs are created fresh on each call, so calling this twice makes duplicates.
		ak_ResourcesProvider.Instantiate<GameObject>("Prefabs/ArrowFactory");
		ak_ResourcesProvider.Instantiate<GameObject>("Prefabs/ObjectPool");
	}

	IEnumerator StartC()
	{
		GameInit();
		
		yield return null;

		StartPlaying();

		yield return null;
	}

	public void GameInit()
	{
		// The player is placed only once scene blocks finish loading, which needs WaveManager to
		// be assigned by then.
		ak_SceneBlockManager.Instance.OnLoaded = () =>
		{
			player.GetComponent<ak_Player>().InitPosition(WaveManager.StageStartPosition);
		};
		
		ak_SceneBlockManager.Instance.Init();
	}

	public Camera GetMainCamera() {
		Camera cam = Camera.main;
		if(cam == null) {
			// Falls back to the player's move controller camera when no camera is tagged main.
			cam = player.GetComponent<ak_PlayerMoveController>().mainCamera;
		}
		return cam;
	}

	[HideInInspector]
	public System.Action DidInitDoneCallback;

	void initEnemys()
	{
		if(WaveManager == null) {
			return;
		}
		// Flattens waves, spawn points and their enemies into the enemies list in that nested
		// order.
		for(int i=0;i<WaveManager.Waves.Length;i++)
		{
			var wave = WaveManager.Waves[i];
			for(int j=0;j<wave.SpawnPoints.Length;j++)
			{
				var spawnpoint = wave.SpawnPoints[j];
				for(int k=0;k<spawnpoint.Enemys.Length;k++)
				{
					AddEnemy(spawnpoint.Enemys[k]);
				}
			}
		}
	}
	
	public void AddEnemy(ak_Enemy enemy)
	{
		if(enemies == null)
		{
			enemies = new List<ak_Enemy>();
		}
		
		enemies.Add(enemy);
	}
	
	public void RemoveAnemy(ak_Enemy enemy)
	{
		// List.Remove drops only the first matching entry.
		enemies.Remove(enemy);
	}
	
	public void FindEnemy(bool isFound, ak_Enemy enemy)
	{
		if(CurrentShootStrategy != null && CurrentShootStrategy.reticle != null)
			CurrentShootStrategy.reticle.FindEnemy(isFound);
		// Clears CurrentEnemy whenever the reticle reports no enemy, whatever enemy was passed.
		CurrentEnemy = isFound ? enemy : null;
	}

	public Transform GetEnemyById(string id)
	{
		if(string.IsNullOrEmpty(id)) 
		{
			// An empty id means the player here, unlike GetEntityById, which returns null for it.
			return player.transform;
		}
		return GetEntityById(id);
	}

	public Transform GetEntityById(string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			return null;
		}
		for (int i = 0;i < enemies.Count;++i)
		{
			// Returns the first enemy whose spawn config id matches.
			if (enemies[i].SpawnItemConfig.id.Equals(id))
			{
				return enemies[i].transform;
			}
		}
		return null;
	}
	
	public List<GameObject> GetTargets(int num)
	{
		List<GameObject> list = new List<GameObject>();
		
		for(int i=0;i<enemies.Count;i++)
		{
			ak_Enemy enemy = enemies[i];
			// Candidates must be active, in view, not a vehicle, not a Friend entity and alive.
			if(enemy.gameObject.active && enemy.IsInView() && !(enemy is ak_Vehicle) && enemy.SpawnItemConfig.entity_type != "Friend" &&!enemy.IsDead())
			{
				list.Add(enemy.gameObject);
			}
		}
		
		// Random entries are dropped until at most num remain; for example, 5 candidates with num
		// 2 lose three at random. A num of zero or less gives an empty list.
		while(list.Count > num)
		{
			int index = UnityEngine.Random.Range(0, list.Count);
			list.RemoveAt(index);
		}
		
		return list;
	}

	public ak_Enemy GetBoss()
	{
		// Scans from the end, so if several bosses are active the one latest in the list is
		// returned.
		for(int i=enemies.Count-1; i >= 0; i--)
		{
			if(enemies[i] != null && enemies[i].gameObject.active && enemies[i].EnemyType == EnemyType.Boss)
			{
				return enemies[i];
			}
		}
		return null;
	}

	public List<ak_Enemy> GetAllEnimies()
	{
		return enemies;
	}

	public List<ak_Enemy> GetEnemiesInRange(Vector3 center,float range) 
	{
		List<ak_Enemy> list = new List<ak_Enemy>();
		// Compares squared distances to avoid a square root. With range 3, rsqr is 9, and an enemy
		// offset by (2, 2, 0) has a squared distance of 8, so it is included.
		float rsqr = range*range;
		
		for(int i=enemies.Count-1; i >= 0; i--)
		{
			ak_Enemy enemy = enemies[i];
			Vector3 delta = enemy.transform.position - center;
			// There is no entity_type check here, so Friend entities in range are returned as
			// well. Results come in reverse list order.
			if(enemy.gameObject.active && !enemy.IsDead() && Vector3.SqrMagnitude(delta) <= rsqr)
			{
				list.Add(enemy);
			}
		}
		
		return list;
	}

	public List<ak_Enemy> GetFriendsInRange(Vector3 center,float range) 
	{
		List<ak_Enemy> list = new List<ak_Enemy>();
		float rsqr = range*range;
		
		for(int i=enemies.Count-1; i >= 0; i--)
		{
			ak_Enemy enemy = enemies[i];
			Vector3 delta = enemy.transform.position - center;
			if(enemy.gameObject.active && !enemy.IsDead() && enemy.SpawnItemConfig.entity_type.Equals("Friend") && Vector3.SqrMagnitude(delta) <= rsqr)
			{
				list.Add(enemy);
			}
		}
		
		return list;
	}

	public void SwitchToArrowAt(int index)
	{
		CurrenArrowIndex = index;
		CurrentArrowType = (ArrowType)ArrowList[index].type;
		// The outgoing bow stops drawing and hides its reticle, and its arrow goes back to the
		// hand before the new bow takes over.
		if(CurrentBow != null)
		{
			ak_ShootStrategy strategy = CurrentBow.GetComponent<ak_ShootStrategy>();
			strategy.StopPrepare();
			strategy.SetRecticleActive(false);
			strategy.BindArrowToHand();
		}
		// An index outside BowList is ignored by SetCurrentBow, leaving the previous bow current
		// while the arrow type still changes.
		SetCurrentBow(index);
		CurrentBow.SetActiveRecursively(true);
		ak_ShootStrategy st = CurrentBow.GetComponent<ak_ShootStrategy>();
		st.SetRecticleActive(true);
		st.Init();
		st.BindArrowToString();
	}
	
	public void ForceSwitchArrow() {
		// Starting by name lets StopCoroutine cancel a pending run, so only one forced switch is
		// active at a time.
		StopCoroutine("forceSwitchArrowC");
		StartCoroutine("forceSwitchArrowC");
	}

	IEnumerator forceSwitchArrowC() {
		this.CurrenArrowIndex = 0;
		this.CurrentArrowType = (ArrowType)this.ArrowList[0].type;
		if(CurrentBow != null) 
		{
			ak_ShootStrategy strategy = CurrentBow.GetComponent<ak_ShootStrategy>();
			strategy.StopPrepare();
			strategy.SetRecticleActive(false);
			strategy.BindArrowToHand();
		}
		this.SetCurrentBow(0);
		this.CurrentBow.SetActiveRecursively(true);
		ak_ShootStrategy st = CurrentBow.GetComponent<ak_ShootStrategy>();
		st.SetRecticleActive(true);
		st.Init();
		st.BindArrowToString();

		// Unlike SwitchToArrowAt, this immediately starts drawing the first arrow's bow.
		st.Prepare();
		
		yield return null;
	}

	public void SetCurrentBow(int index)
	{
		if(index < 0 || index >= BowList.Count) return;
		SetCurrentBow(BowList[index].gameObject);
	}
	
	public void SetCurrentBow(GameObject bow)
	{
		CurrentBow = bow;
		CurrentShootStrategy = bow.GetComponent<ak_ShootStrategy>();
		// Clearing Preparing keeps a stale flag from making CanShoot refuse on the new bow.
		CurrentShootStrategy.Preparing = false;
	}
	
	public GameObject GetCurrentBow()
	{
		return CurrentBow;
	}
	
	public ak_ShootStrategy GetCurrentShootStrategy()
	{
		return CurrentShootStrategy;
	}
	
	public bool CanDragCamera()
	{
		if(playingState == ak_PlayingStateEnum.Waiting) {
			if(AkTutorialManager.Instance.IsRunning() && AkTutorialManager.Instance.CurrentTutorial is GameplayDrag) return true;
		}
		
		if(!IsPlaying()) return false;
		return true;
	}
	
	public bool CanShoot()
	{
		// During an interlude, shooting is still allowed while a shooting tutorial is running.
		if(playingState == ak_PlayingStateEnum.Paused) {
			if(AkTutorialManager.Instance.IsRunning() && (AkTutorialManager.Instance.CurrentTutorial is GameplayShoot || AkTutorialManager.Instance.CurrentTutorial is GameplayExploShoot)) {
				return true;
			}
		}
		
		if(!IsPlaying()) return false;
		if(player.GetComponent<ak_Player>().IsDefending()) return false;
		if(!HaveEnoughCurrentArrow()) return false;
		// Shooting is refused while the current bow is still preparing.
		if(CurrentShootStrategy.Preparing) return false;
		
		return true;
	}
	
	public bool CanUseSkill()
	{
		if(playingState == ak_PlayingStateEnum.Waiting) {
			if(AkTutorialManager.Instance.IsRunning() && (AkTutorialManager.Instance.CurrentTutorial is GameplayRpg)) return true;
		}
		if(!IsPlaying()) return false;
		
		return true;
	}

	public void AddShootCount()
	{
		totalShootCount++;
	}

	public void AddHitShootCount()
	{
		hitShootCount++;
	}

	public void AddHeadShootCount()
	{
		headShootCount++;
	}
	
	public int GetHeadShootCount()
	{
		return headShootCount;
	}
	
	public float GetHitRate()
	{
		// Returns a percentage; 3 hits out of 4 shots give 75. With no shots it returns 0 rather
		// than dividing by zero.
		return totalShootCount != 0 ? 100 * (1.0f* hitShootCount /totalShootCount) : 0;
	}

	public int GetTotalShootCount()
	{
		return totalShootCount;
	}

	public bool HaveEnoughCurrentArrow()
	{
		return true;
	}
	
	public void GetArrowWithType(ArrowType type, int num)
	{
		for(int i=0;i<ArrowList.Count;i++)
		{
			if(ArrowList[i].type == (int)type)
			{
				// int.MaxValue marks an unlimited stock. The break leaves it unchanged and also
				// stops checking later entries.
				if(ArrowList[i].num == int.MaxValue) break;
				ArrowList[i].num += num;

				// An update event is posted once for each matching entry that changed.
				ak_EventManager.Instance.Post(new ak_UpdateItemEvent((int)type));
			}
		}
	}
	
	public void DecreaseCurrentArrowNum()
	{
		DecreaseCurrentArrowNum(1);
	}
	
	public void DecreaseCurrentArrowNum(int num)
	{
		
		for(int i=0;i<ArrowList.Count;i++)
		{
			if(ArrowList[i].type == (int)CurrentArrowType)
			{
				if(ArrowList[i].num == int.MaxValue) break;
				// Arrows of the current type are taken away; unlimited stocks are left unchanged
				// by the check above.
				ArrowList[i].num -= num;
				ak_EventManager.Instance.Post(new ak_UpdateItemEvent((int)CurrentArrowType));
			}
		}
	}
	
	public bool IsPlaying()
	{
		return playingState == ak_PlayingStateEnum.Playing;
	}
	
	public void WaitingForPlay()
	{
		playingState = ak_PlayingStateEnum.Waiting;
	}
	
	public void SetPlaying() {
		playingState = ak_PlayingStateEnum.Playing;
	}

	public void StartPlaying()
	{
		// Undoes any earlier pause so play starts at normal speed.
		Time.timeScale = 1;
		
		if(WaveManager == null)
		{
			SetPlaying();
			
			SwitchToArrowAt(0);
			
			foreach(var item in enemies)
			{
				// Each enemy wakes its auto AI if it has one, and its triggered AI otherwise.
				if(item.GetComponent<ak_AutoCharacterAIBase>() != null)
				{
					item.GetComponent<ak_AutoCharacterAIBase>().WakeUp();
				}
				else if(item.GetComponent<ak_TriggeredAI>() != null)
				{
					item.GetComponent<ak_TriggeredAI>().WakeUp();
				}
			}
		}
		else
		{
			// With waves present, Playing is set only after a 0.5 second delay, and only when
			// StartNextWave calls back.
			StartCoroutine(startPlaying());
		}
		
	}
	
	
	IEnumerator startPlaying()
	{
		yield return new WaitForSeconds(0.5f);

		WaveManager.StartNextWave(
			() => 
		          {
			SetPlaying();
		});
		
		yield break;
	}
	
	void OnTimerEvent(ak_Timer.TimerEvent timerEvent) 
	{
		
		switch(timerEvent) {
		case ak_Timer.TimerEvent.OnUpdate:
			GameContext.Instance.og_time_used = (int)timer.currentTime;
			break;
		case ak_Timer.TimerEvent.OnTimeUp:
			break;
			
		}
	}
	
	public void OnInterlude() {
		// Unlike OnPause, this leaves timeScale unchanged, so time keeps running during an
		// interlude.
		playingState = ak_PlayingStateEnum.Paused;
	}
	
	public bool IsOnInterlude() {
		return playingState == ak_PlayingStateEnum.Paused;
	}

	public void OnStageComplete() {
		
		// Guards against running rewards and UI twice if completion is reported more than once.
		if(playingState == ak_PlayingStateEnum.Completed) {
			Debug.Log ("Already complete");
			return;
		}

		playingState = ak_PlayingStateEnum.Completed;

		// The UI and sound run 0.8 seconds later, and time freezes only then. The reward logic
		// below runs immediately.
		Handler.Instance.HandleDelay((message) =>
		{
			Time.timeScale = 0;
			
			var star = true;
			DoodleLegion.Instance.UINext<ak_CompleteState>(star);
			
			SoundManager.Instance.StopAllEffect();
			SoundManager.Instance.PlayEffect("system_vector", false);
		}, 0.8f);
		StageConfig stgCfg = ak_Global.Instance.GetCurrStageConfig();
		if(stgCfg != null) {
			if(!stgCfg.StageCleared()) {
				// The mission achievement counts only when the stage had not been cleared before
				// this run.
				Achievements.UpdateAchievementData(AchievementType.Mission,1);
			}
			// Stars are computed once and used both for rewards and for the stored star count.
			int curNum = stgCfg.CalcStarNumber(); // get the current meets the standard stars
			stgCfg.HanleRewards(curNum);
			stgCfg.UpdateStageStarNum(curNum);
			LtoInfo startLto = ak_GameData.Instance.GetLtoInfoByTrigger(stgCfg.id);
			if (startLto != null) {
                GameContext.Instance.SetKvPref<string>("TMP_MISSION", stgCfg.id);
				startLto.Init();
				startLto.Offer(true);
			} 
			if(stgCfg.id.Equals("stage1")) {
				if(!stgCfg.StageCleared()) {
					FlurryLogger.Instance.Tutorial_End();
				}
			}
			FlurryLogger.Instance.Level_Pass(stgCfg.id);
		} else {
			Debug.LogError("Current stage config is Null");
		}
	}
	
	public void OnStageFailed(string failDescription = "") {
		
		// Only a repeated failure is ignored; this check does not look at other states.
		if(playingState == ak_PlayingStateEnum.Failed) {
			Debug.Log ("Already failed");
			return;
		}
		
		StageConfig stgCfg = ak_Global.Instance.GetCurrStageConfig();
		if(stgCfg != null) {
			FlurryLogger.Instance.Level_Failed(stgCfg.id);
		}
		
		playingState = ak_PlayingStateEnum.Failed;
		// As on completion, the failure screen shows after 0.8 seconds, with failDescription
		// passed to it, before time is frozen.
		Handler.Instance.HandleDelay((message) =>
		{
			Time.timeScale = 0;
			Debug.Log("ak_FailedState   " + Time.time);
			DoodleLegion.Instance.UINext<ak_FailedState>(failDescription);
			
			SoundManager.Instance.StopAllEffect();
			SoundManager.Instance.PlayEffect("system_lose", false);
		}, 0.8f);
	}
	
	public void OnPause(bool isPause) 
	{
		if(isPause)
		{
			playingState = ak_PlayingStateEnum.Paused;
			Time.timeScale = 0;
		}else
		{
			// Resuming always sets Playing, whatever the state was before the pause.
			playingState = ak_PlayingStateEnum.Playing;
			Time.timeScale = 1;
			// Forces the current bow to release; this needs a bow to have been chosen, which Init
			// does.
			CurrentBow.GetComponent<ak_ShootStrategy>().ForceRelease(false);
		}
	}
}
