/*
 * Runs a stage as an ordered list of waves. For each wave it moves the player to the wave's action
 * position, turns on its spawn points, and listens for the wave's win and lose trigger strings
 * through DoodleLegion. A win moves on to the next wave or completes the stage, and a lose fails
 * it. A countdown is read from a "wave_time_used" number inside a trigger, and the shared
 * "WaveTimer" drives both the on-screen clock and GameContext.wave_time_used. Calls must come in
 * order: Awake and Start set up state, WakeUp registers for enemy deaths, and StartNextWave starts
 * each wave. The static Wave2JsonData and Generate turn waves into JSON and back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using yX.Items;
using jalriNor.Excel;
using jalriNor.Cs;
using jalriNor.Unity;

public class ak_WaveManager : MonoBehaviour {

	public const string DEAD_FAIL_DESC = "You Are Dead!";
	/// <summary>
	/// Passed to OnStageFailed by onLose when the lose arrived after a set countdown had run out.
	/// </summary>
	public const string TIMEUP_DESC = "Time's Up!";

	public Transform StageStartPosition;
	/// <summary>
	/// Wave order is play order; a wave's array index is its wave number, and maxWave is the last
	/// index.
	/// </summary>
	public Wave[] Waves;
	public float MaxZoomLevel = 2.5f;

	// private
	private int currentWave = -1;
	private int maxWave;
	private GameObject player;
	private ak_PlayerMoveController playerMoveController;
	/// <summary>
	/// Index into the current wave's SpawnPoints, used by IsFacingPoint and quickTurningC;
	/// changeToWave resets it to 0 for each wave.
	/// </summary>
	private int facingPointIdx;

	[SerializeField] bool DebugMode;
	/// <summary>
	/// With DebugMode on and StartIndex above 0, Start sets currentWave to StartIndex - 1, so the
	/// first StartNextWave begins at wave StartIndex.
	/// </summary>
	[SerializeField] int StartIndex;

	private ak_Timer timer;


	// ===============================================================
	// basic mono methods
	// ===============================================================

	void Awake() {
		player = GameObject.FindGameObjectWithTag("Player");
		playerMoveController = player.GetComponent<ak_PlayerMoveController>();
		timer = TimerManager.Instance.GetTimer("WaveTimer");
		// A targetTime of -1 marks "no countdown"; onLose only reports time-up when targetTime is
		// positive.
		timer.targetTime = -1;
		timer.onTimerEvent += OnTimerEvent;
	}

	// Use this for initialization
	void Start () {
		// For example, four waves give maxWave 3.
		maxWave = this.Waves.Length - 1;

		this.currentWave = -1;

		if (DebugMode && StartIndex > 0) {
			// With StartIndex 2, currentWave becomes 1, and the start position is wave 1's action
			// point, turned to look at wave 2's action point.
			currentWave = StartIndex - 1;
			this.StageStartPosition = Waves[currentWave].ActionPosition;
			if (StageStartPosition!=null && Waves[StartIndex].ActionPosition != null) {
				Vector3 dir = Waves[StartIndex].ActionPosition.position - StageStartPosition.position;
				Quaternion rot = Quaternion.LookRotation(dir);
				StageStartPosition.rotation = rot;
			}
		}
	}

	void OnDestroy () {
		timer.Stop();
		timer.currentTime = -1;
		timer.onTimerEvent -= OnTimerEvent;
		ak_EventManager.Instance.Unregister<ak_EnemyDeath>(OnEnemyDeath);
		// Before the first wave there is no current wave, and no trigger is listened to.
		if (this.currentWave >= 0) {
			StopCurrentTriggerListening();
		}
	}

	// ===============================================================
	// API
	// ===============================================================

	public void WakeUp() {
		// Until this runs, OnEnemyDeath is never called, so Snipe waves do not pick a new target
		// after a kill.
		ak_EventManager.Instance.Register<ak_EnemyDeath>(OnEnemyDeath);
		ak_InGameManager.Instance.GetComponent<ak_TelescopeView>().ZoomLevel = MaxZoomLevel;
	}

	public int CurrentWaveIndex() {
		return this.currentWave;
	}
	
	public Wave GetCurrentWave() {
		// Throws IndexOutOfRangeException while currentWave is still -1, so call it only after a
		// wave has started.
		return this.Waves[this.currentWave];
	}

	public Wave GetNextWave() {
		// Returns null after the last wave; before any wave it returns Waves[0].
		if (this.currentWave == this.maxWave) {
			return null;
		} else {
			return this.Waves[this.currentWave+1];
		}
	}
	

	/// <summary>
	/// The checks run in this order: a vip-tagged target always counts; otherwise the wave must be
	/// the last one, its win trigger must not mention "time", and the target must be the only
	/// living hostile left.
	/// </summary>
	public bool IsLastShot(ak_Enemy target) {
		if (isVipTarget(target)) {
			return true;
		}
		if (!IsLastWave()) {
			return false;
		}
		if (GetCurrentWave().win_trigger.Contains("time")) {
			return false;
		}
		return isLastTarget(target);
	}
	
	public bool isVipTarget(ak_Enemy target) {
		string char_tag = target.SpawnItemConfig.char_tag;
		return char_tag.Equals("vip") || char_tag.Equals("TMP_TAG");
	}
	
	public bool isLastTarget(ak_Enemy target) {
		// True only when exactly one countable enemy is alive, as counted by getEnemyAliveCount.
		if (getEnemyAliveCount() == 1) {
			return true;
		}
		return false;
	}

	public bool IsLastWave() {
		return this.currentWave == this.maxWave;
	}

	/// <summary>
	/// Counts living enemies that are neither vehicles nor of entity_type "Friend", across every
	/// spawn point. It returns 999 as soon as any point has not reached SpawnMode.END, which keeps
	/// isLastTarget false while spawning goes on. Example: two finished points with 2 and 1 living
	/// hostiles give 3.
	/// </summary>
	public int getEnemyAliveCount() {
		int count = 0;
		Wave wave = GetCurrentWave();
		ak_EnemySpawnPoint[] spawnPoints = wave.SpawnPoints;
		for (int i = 0; i < spawnPoints.Length; i++) {
			if (spawnPoints[i].Mode != SpawnMode.END) {
				return 999;
			}
			for (int j = 0; j < spawnPoints[i].Enemys.Length; j++) {
				ak_Enemy spawnEnemy = spawnPoints[i].Enemys[j];
				if (!spawnEnemy.IsDead()
				    && !(spawnEnemy is ak_Vehicle)
				    && !spawnEnemy.SpawnItemConfig.entity_type.Equals("Friend")) {
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Returns true while spawning is still going on, and also when the wave has no friends at all,
	/// since 0 == 0.
	/// </summary>
	public bool IsFriendAllAlive() {
		int total = 0, alive = 0;
		Wave wave = GetCurrentWave();
		ak_EnemySpawnPoint[] spawnPoints = wave.SpawnPoints;
		for (int i = 0; i < spawnPoints.Length; i++) {
			if (spawnPoints[i].Mode != SpawnMode.END) {
				return true;
			}
			for (int j = 0; j < spawnPoints[i].Enemys.Length; j++) {
				ak_Enemy spawnEnemy = spawnPoints[i].Enemys[j];
				if (!(spawnEnemy is ak_Vehicle) && spawnEnemy.SpawnItemConfig.entity_type.Equals("Friend")) {
					total++;
					if (!spawnEnemy.IsDead()) {
						alive++;
					}
				}
			}
		}
		return total == alive;
	}

	/// <summary>
	/// Same walk as getEnemyAliveCount, but it counts living non-vehicle "Friend" entities, with
	/// the same 999 result while spawning.
	/// </summary>
	public int getFriendAliveCount() {
		int count = 0;
		Wave wave = GetCurrentWave();
		ak_EnemySpawnPoint[] spawnPoints = wave.SpawnPoints;
		for (int i = 0; i < spawnPoints.Length; i++) {
			if (spawnPoints[i].Mode != SpawnMode.END) {
				return 999;
			}
			for (int j = 0; j < spawnPoints[i].Enemys.Length; j++) {
				ak_Enemy spawnEnemy = spawnPoints[i].Enemys[j];
				if (!spawnEnemy.IsDead()
					&& !(spawnEnemy is ak_Vehicle)
					&& spawnEnemy.SpawnItemConfig.entity_type.Equals("Friend")) {
					count++;
				}
			}
		}
		return count;
	}
	
	/// <summary>
	/// Does nothing on the last wave, and then action is never invoked. Otherwise it marks the game
	/// as waiting, shows the next wave's description, and starts the wave coroutine.
	/// </summary>
	public void StartNextWave(System.Action action) {

		ak_PlayingUIManager.Instance.SetWaveDescText(string.Empty);

		if (currentWave < maxWave) {

			ak_PlayingUIManager.Instance.SetWaveDescText(GetNextWave().WaveDesc);

			ak_InGameManager.Instance.WaitingForPlay();
			StartWave(currentWave+1, ()=>{
				if(action!=null) {
					action.Invoke();
				}
			});
			ak_InGameManager.Instance.GetCurrentShootStrategy().ForceRelease(true);
		}
	}


	// ===============================================================
	// start Wave
	// ===============================================================

	private void StartWave(int index, System.Action action) {

		// Uses GetNextWave rather than index; the two agree only because callers pass currentWave
		// + 1 and currentWave has not advanced yet.
		Wave wave = GetNextWave();
		if (wave != null) {

			playerMoveController.SetAimPoint(null);
			playerMoveController.SetActionPoint(wave.ActionPosition);
			playerMoveController.SetFacingDirection(wave.FacingDirection);
			playerMoveController.SetDefendingPoints(wave.DefendingPoints);

			StartCoroutine(startWave(index,action));
		}
	}

	/// <summary>
	/// Steps: hide the reticle, switch wave data, move and turn the player, show any boss
	/// interlude, restore the reticle, invoke action, run the wave-mode behaviour, start the
	/// countdown, then start any tutorial.
	/// </summary>
	IEnumerator startWave(int index, System.Action action) {

		ak_InGameManager.Instance.GetCurrentShootStrategy().SetRecticleActive(false);

		// Must run first so that every later GetCurrentWave call refers to the new wave.
		changeToWave(index);

		// move to action position
		IEnumerator moveC = playerMoveController.ResetCamera();
		// Nested enumerators are stepped by hand, so their yields pass straight through this
		// coroutine.
		while(moveC.MoveNext()) {
			yield return moveC.Current;
		}

		playerMoveController.NormalMove(GetCurrentWave().ActionPosition.position);
		// IsMoving is first read one frame after NormalMove is called.
		yield return null;

		while(playerMoveController.IsMoving()) {
			yield return null;
		}

		var turnC = playerMoveController.TurningC(playerMoveController.FacingDirection);
		while(turnC.MoveNext()) {
			yield return turnC.Current;
		}

		// boss interlude
		ak_Enemy boss = ak_InGameManager.Instance.GetBoss();
		// The boss bar shows a living boss and hides otherwise; ak_BossHurt keeps it current.
		ak_PlayingUIManager.Instance.ShowEliteEnemyHp(boss != null && !boss.IsDead() ? boss : null);
		// While a living boss exists, this coroutine waits until the camera interlude ends.
		if (boss != null && !boss.IsDead()) {
			ak_InGameManager.Instance.OnInterlude();
			Camera mainCamera = ak_InGameManager.Instance.GetMainCamera();
			if (mainCamera != null) {
				mainCamera.GetComponent<ak_CameraController>().ShowBoss(boss.AimPoint);
				
				while(ak_InGameManager.Instance.IsOnInterlude()) {
					yield return null;
				}
			}
		}

		ak_InGameManager.Instance.GetCurrentShootStrategy().SetRecticleActive(true);

		// In onWin's path this callback calls SetPlaying, so play resumes only after the move and
		// any interlude are done.
		if (action != null) {
			action.Invoke();
		}


		// wave start action
		yield return null;

		// show wave desc board
		ak_PlayingUIManager.Instance.SetWaveDescText(GetCurrentWave().WaveDesc);

		// In Snipe mode this also waits for the zoom and the first target focus before the
		// countdown starts.
		IEnumerator modeC = handleWaveModeC(GetCurrentWave().Mode);
		while(modeC.MoveNext()) {
			yield return modeC.Current;
		}

		// count down
		setCountDown();

		// handle tutorial
		handleTutorial(index);
	}


	// ===============================================================
	// private API
	// ===============================================================

	private void handleTutorial(int index) {
		// Tutorials are chosen by stage id; for "RC0_shoot_01" the wave index also matters (0 or
		// 2).
		if (ak_StageLoader.Instance.StageId.Equals("RC0_shoot_01") && index==0) {
			AkTutorialManager.Instance.StartTutorial<GameplayDrag>(null);
		} else if (ak_StageLoader.Instance.StageId.Equals("RC0_shoot_01") && index==2) {
			AkTutorialManager.Instance.StartTutorial<GameplayRpg>(null);
		} else if (ak_StageLoader.Instance.StageId.Equals("RC1_explo_01")) {
			AkTutorialManager.Instance.StartTutorial<GameplayExplo>(null);
		} else if (ak_StageLoader.Instance.StageId.Equals("RC1_car_01")) {
			AkTutorialManager.Instance.StartTutorial<GameplayBreathing>(null);
		} else if (ak_StageLoader.Instance.StageId.Equals("RC7_slient_04")) {
			AkTutorialManager.Instance.StartTutorial<GameplaySilentKill>(null);
		}
	}

	// magic part

	private void changeToWave(int index) {

		// Cleans up the previous wave: hides it, drops its trigger listeners, zeroes
		// wave_time_used and stops the timer.
		if (currentWave != -1) {
			hideWave(currentWave);	
			DoodleLegion.Instance.StopListening(GetCurrentWave().win_trigger, onWin);
			DoodleLegion.Instance.StopListening(GetCurrentWave().lose_trigger, onLose);
			GameContext.Instance.wave_time_used = 0;
			timer.Stop();
		}



		// facing point
		facingPointIdx = 0;

		// count spawn point -> "can turn to" state
		int pointCount = 0;
		// Only points of SpawnType.Enemy count toward turnability.
		for (int i = 0; i < Waves[index].SpawnPoints.Length; i++) {
			if (Waves[index].SpawnPoints[i].SpawnType == SpawnType.Enemy) {
				pointCount++;
			}
		}
		// The turn button is shown only for a Twoway wave that has more than one enemy spawn
		// point.
		bool turnable = Waves[index].Mode == WaveMode.Twoway && pointCount > 1;
		ak_PlayingUIManager.Instance.ShowTurnButton(turnable);

		// spawn
		for (int i = 0; i < Waves[index].SpawnPoints.Length; i++) {
			// Every point of the wave is activated, initialised and started, whatever its type.
			Waves[index].SpawnPoints[i].gameObject.active = true;
			Waves[index].SpawnPoints[i].enabled = true;	// spawn every point
			Waves[index].SpawnPoints[i].Init();
			Waves[index].SpawnPoints[i].StartSpawn();
		}

		// Set before StartListening so that GetCurrentWave gives the new wave's triggers.
		currentWave = index;

		DoodleLegion.Instance.StartListening(GetCurrentWave().win_trigger, onWin);
		DoodleLegion.Instance.StartListening(GetCurrentWave().lose_trigger, onLose);
	}

	/// <summary>
	/// Before the last wave, the next wave starts 0.3 s later and play resumes when it is ready. On
	/// the last wave, the win counts only while playing or during LastShootEffecting.
	/// </summary>
	private void onWin(string key, object[] messages) {
		
		if (currentWave < maxWave) {

			ak_InGameManager.Instance.WaitingForPlay();
			Handler.Instance.HandleDelay((message)=>{
				StartNextWave(()=>{
					ak_InGameManager.Instance.SetPlaying();
				});
			}, 0.3f);

		} else {
			if (!ak_InGameManager.Instance.IsPlaying() && ak_InGameManager.Instance.playingState != ak_PlayingStateEnum.LastShootEffecting) {
				return;
			}

			DoodleLegion.Instance.StopListening(GetCurrentWave().win_trigger, onWin);
			DoodleLegion.Instance.StopListening(GetCurrentWave().lose_trigger, onLose);
			ak_InGameManager.Instance.OnStageComplete();
		}
	}
	
	/// <summary>
	/// Ignored unless playing. The failure text is empty unless a countdown was set and has run
	/// out.
	/// </summary>
	private void onLose(string key, object[] messages) {

		if (!ak_InGameManager.Instance.IsPlaying()) {
			return;
		}

		string desc = string.Empty;

		// Example: targetTime 60.01 gives (int) 60; with wave_time_used at 60 the text becomes
		// TIMEUP_DESC.
		if (timer.targetTime > 0 && GameContext.Instance.wave_time_used >= (int)timer.targetTime) {
			desc = TIMEUP_DESC;
		}

		Debug.Log("lose game on wave" + currentWave);
		// stop listening
		DoodleLegion.Instance.StopListening(GetCurrentWave().win_trigger, onWin);
		DoodleLegion.Instance.StopListening(GetCurrentWave().lose_trigger, onLose);
		
		ak_InGameManager.Instance.OnStageFailed(desc);
	}

	public void StopCurrentTriggerListening() {
		DoodleLegion.Instance.StopListening(GetCurrentWave().win_trigger, onWin);
		DoodleLegion.Instance.StopListening(GetCurrentWave().lose_trigger, onLose);
	}

	/// <summary>
	/// The win trigger's time is used first and the lose trigger's as a fallback; with neither, the
	/// clock keeps its placeholder and the timer is not started.
	/// </summary>
	private void setCountDown() {
		string win_trigger = GetCurrentWave().win_trigger;
		string lose_trigger = GetCurrentWave().lose_trigger;

		int targetTime = -1;
		targetTime = getTimeFromTrigger(win_trigger);
		if (targetTime == -1) {
			targetTime = getTimeFromTrigger(lose_trigger);
		}
		
		ak_PlayingUIManager.Instance.ShowGameLeftTime("-- : --");
		if (targetTime != -1) {
			timer.Stop();
			// Example: a trigger holding 60 starts the timer at 60.01.
			timer.Start(targetTime + 0.01f);
		}
	}

	// return seconds
	private int getTimeFromTrigger(string trigger) {
		int seconds = -1;
		int waveTimeIndex = trigger.IndexOf("wave_time_used");
		if (waveTimeIndex == -1) {
			return -1;
		}
		waveTimeIndex += "wave_time_used".Length;

		int idx = -1;
		int length = 0;

		int i = waveTimeIndex;
		for (; i < trigger.Length && !char.IsNumber(trigger[i]); i++) {
		}
		idx = i;
		
		for (; i < trigger.Length && char.IsNumber(trigger[i]); i++) {
			length++;
		}

		string numberString = trigger.Substring(idx,length);
		seconds = int.Parse(numberString);

		return seconds;
	}



	/// <summary>
	/// Withdraw keeps the nav agent's rotation updates, and Snipe does too. Snipe also zooms in,
	/// waits 0.8 s, then focuses a target. Every other mode turns off nav rotation.
	/// </summary>
	IEnumerator handleWaveModeC(WaveMode mode) {
		playerMoveController.nav.updateRotation = true;
		switch (mode) {
		case WaveMode.Withdraw:
			// do nothing						
			break;
		case WaveMode.Snipe:
			ak_InGameManager.Instance.OnInterlude();
			ak_InGameManager.Instance.GetComponent<ak_TelescopeView>().Zoom(true,false);

			yield return new WaitForSeconds(0.8f);

			ak_InGameManager.Instance.SetPlaying();
			playerMoveController.ResetPlayerRotate();
			IEnumerator targetC = findSnipeTargetC();
			while(targetC.MoveNext()) {
				yield return targetC.Current;
			}
			break;
		default:
			playerMoveController.nav.updateRotation = false;
			break;
		}
		yield return null;
	}

	public bool IsFacingPoint(ak_EnemySpawnPoint point) {
		ak_EnemySpawnPoint[] points = GetCurrentWave().SpawnPoints;
		// False for a wave with no spawn points, so facingPointIdx is never used on an empty
		// array.
		if (points.Length == 0 || point != points[facingPointIdx]) {
			return false;
		} else {
			return true;
		}
	}

	public void TurnToNextPoint() {

		// Restarting by name cancels a turn already running, since this coroutine is only started
		// by its string name here.
		StopCoroutine("quickTurningC");
		StartCoroutine("quickTurningC");
	}

	IEnumerator quickTurningC() {
		// next point idx
		Wave wave = GetCurrentWave();
		// Cycles through the points. With 3 points, index 2 wraps to 0, and indexes 0 or 1 go up
		// by one.
		facingPointIdx = facingPointIdx == wave.SpawnPoints.Length-1 ? 0 : ++facingPointIdx;
		playerMoveController.ResetPlayerRotate();
		// As in findingC, play pauses while the body turns, or the camera controller would keep
		// setting the old heading each frame.
		ak_InGameManager.Instance.OnInterlude();
		IEnumerator ieC = playerMoveController.FixedYTurningC(wave.SpawnPoints[facingPointIdx].transform, 8f);
		while(ieC.MoveNext()) {
			yield return ieC.Current;
		}
		ak_InGameManager.Instance.SetPlaying();
		Debug.Log("turn done!" + facingPointIdx);
	}
	
	/// <summary>
	/// Picks the first active, living enemy in spawn-point order and aims at a random point within
	/// one unit of its position. With no such enemy it does nothing.
	/// </summary>
	IEnumerator findSnipeTargetC() {
		Wave wave = GetCurrentWave();
		List<ak_Enemy> enemies = GetWaveEnemies(wave);
		// random target through out the screen point
		// 1
		ak_Enemy focusEnemy = null;
		for (int i = 0; i < enemies.Count; i++) {
			if (enemies[i].gameObject.active && !enemies[i].IsDead()) {
				focusEnemy = enemies[i];
				break;
			}
		}

		// 2
		if (focusEnemy != null) {
			Vector3 dir = UnityEngine.Random.insideUnitSphere;
			Vector3 point = focusEnemy.transform.position + dir;
			IEnumerator search = findingC(point);
			while(search.MoveNext()) {
				yield return search.Current;
			}
		}
		yield return null;
	}
	
	IEnumerator findingC(Vector3 direction) {

		// Play is paused for the whole SnipeFocusC run and resumed afterwards.
		ak_InGameManager.Instance.OnInterlude();
		IEnumerator c = playerMoveController.SnipeFocusC(direction);
		while(c.MoveNext()) {
			yield return c.Current;
		}
		ak_InGameManager.Instance.SetPlaying();
	}

	public List<ak_Enemy> GetCurrentWaveEnemies() {
		return GetWaveEnemies(GetCurrentWave());
	}
	
	/// <summary>
	/// Flattens every point's Enemys in point order, dead ones included.
	/// </summary>
	public List<ak_Enemy> GetWaveEnemies(Wave wave) {
		List<ak_Enemy> enemies = new List<ak_Enemy>();
		for (int i = 0; i < wave.SpawnPoints.Length; i++) {
			ak_EnemySpawnPoint point = wave.SpawnPoints[i];
			for (int j = 0; j < point.Enemys.Length; j++) {
				enemies.Add(point.Enemys[j]);
			}
		}
		return enemies;
	}

	public void HideCurrentWave() {
		this.hideWave(this.currentWave);
	}

	// magic part
	private void hideWave(int index) {
		// Also covers -1, so HideCurrentWave is harmless before the first wave.
		if (index < 0 || index > maxWave) {
			return;
		}


		// hide items
		ak_ItemManager itemManager = this.Waves[index].ItemManager;
		if (itemManager != null) {		
			List<ak_Item> items = itemManager.Items;
			for (int i = 0; i < items.Count; i++) {
				ak_Item item = this.Waves[index].ItemManager.Items[i];
				item.gameObject.SetActiveRecursively(false);
			}
		}

		// hide enemies
		for (int i = 0; i < this.Waves[index].SpawnPoints.Length; i++) {
			ak_EnemySpawnPoint point = this.Waves[index].SpawnPoints[i];
			for (int j = 0; j < point.Enemys.Length; j++) {
				// Dead enemies are left as they are; only living ones are deactivated.
				if (point.Enemys[j].IsDead()) {
					continue;
				}
				point.Enemys[j].gameObject.SetActiveRecursively(false);
			}
		}




	}


	/// <summary>
	/// OnUpdate shows the remaining time as whole seconds and hundredths; for example, 12.345 s
	/// left shows "12:34 s".
	/// </summary>
	private void OnTimerEvent(ak_Timer.TimerEvent timerEvent) {
		switch (timerEvent) {
		case ak_Timer.TimerEvent.OnUpdate:

			// ui
			if (timer.isRunning) {
				float leftTime = timer.targetTime - timer.currentTime;
				int seconds = (int)leftTime;

				string timeDesc = string.Format("{0:D2}:{1:D2}", seconds, (int)(100*(leftTime-seconds)));
				ak_PlayingUIManager.Instance.ShowGameLeftTime(string.Format("{0} s", timeDesc));
			}

			// data
			GameContext.Instance.wave_time_used = (int)timer.currentTime;

			break;
		case ak_Timer.TimerEvent.OnTimeUp:
			// data
			if (GameContext.Instance.wave_time_used != (int)timer.targetTime) {
				GameContext.Instance.wave_time_used = (int)timer.targetTime;
			}
			ak_PlayingUIManager.Instance.ShowGameLeftTime("-- : --");
			break;
		}
	}

	/// <summary>
	/// Each death in a Snipe wave restarts the target search, cancelling any search already running
	/// that was started by name.
	/// </summary>
	public void OnEnemyDeath(ak_EnemyDeath death) {
		if (GetCurrentWave().Mode == WaveMode.Snipe) {
			StopCoroutine("findSnipeTargetC");
			StartCoroutine("findSnipeTargetC");
		}
	}

	/// <summary>
	/// Positions are stored as ak_Vector3 strings, and spawn points are keyed "0", "1", and so on.
	/// defending_points is null when there are none, and a null entry is kept null at its index.
	/// </summary>
	public static JsonData Wave2JsonData(Wave wave) {
		JsonData data = new JsonData();
		data["wave_mode"] = (int)wave.Mode;
		data["action_position"] = new JsonData(new ak_Vector3(wave.ActionPosition.position).ToString());
		if (wave.FacingDirection!=null) {
			data["facing_direction"] = new JsonData(new ak_Vector3(wave.FacingDirection.position).ToString());
		}
		if (wave.ItemManager != null) {
			data["items"] = wave.ItemManager.Items2String();
		}
		data["points"] = new JsonData();
		for (int i = 0; i < wave.SpawnPoints.Length; i++) {
			data["points"][i.ToString()] = wave.SpawnPoints[i].ExportEventsAsJsonData();
		}
		// defending points
		if (wave.DefendingPoints == null || wave.DefendingPoints.Length == 0) {
			data["defending_points"] = null;
		} else {
			data["defending_points"] = new JsonData();
			for (int i = 0; i < wave.DefendingPoints.Length; i++) {
				if (wave.DefendingPoints[i] == null) {
					data["defending_points"][i.ToString()] = null;
				} else {
					data["defending_points"][i.ToString()] = new JsonData(new ak_Vector3(wave.DefendingPoints[i].position).ToString());
				}
			}
		}

		data["wave_desc"] = wave.WaveDesc;
		data["win_trigger"] = wave.win_trigger;
		data["lose_trigger"] = wave.lose_trigger;

		return data;
	}

	/// <summary>
	/// Reverses Wave2JsonData. action_position and points are read without a key check, while all
	/// other keys are optional. Markers go under playerRoute, and items and spawn points go under
	/// parent.
	/// </summary>
	public Wave Generate(JsonData data, GameObject playerRoute, Transform parent) {
		Wave wave = new Wave();

		GameObject point = new GameObject("ationPoint");
		point.transform.parent = playerRoute.transform;
		point.transform.position = new ak_Vector3(data["action_position"].ToString()).ToVector3();
		wave.ActionPosition = point.transform;

		if (data.Keys.Contains("wave_mode") && data["wave_mode"] != null) {
			wave.Mode = (WaveMode)int.Parse(data["wave_mode"].ToString());
		}
		if (data.Keys.Contains("facing_direction") && data["facing_direction"] != null) {
			GameObject dir = new GameObject("facingDir");
			dir.transform.parent = playerRoute.transform;
			dir.transform.position = new ak_Vector3(data["facing_direction"].ToString()).ToVector3();
			wave.FacingDirection = dir.transform;
		}

		if (data.Keys.Contains("items") && data["items"] != null) {
			string[] items = data["items"].ToString().Split(',');
			GameObject itemManagerObject = new GameObject("ItemManager", typeof(ak_ItemManager));
			itemManagerObject.transform.parent = parent;
			wave.ItemManager = itemManagerObject.GetComponent<ak_ItemManager>();
			wave.ItemManager.Items = new List<ak_Item>();
			for (int i = 0; i < items.Length; i++) {
				SpawnItemConfig config = ak_GameData.Instance.GetSpawnItemInfo(items[i]);
				// The item is added even when its config is null; the error is only logged
				// afterwards.
				wave.ItemManager.Items.Add(ak_Item.Generate(config, i, itemManagerObject.transform));

				if (config == null) {
					Debug.LogError("SpawnItemConfig is null, id : " + items[i]);
				}
			}
		}

		wave.SpawnPoints = new ak_EnemySpawnPoint[data["points"].Count];
		for (int i = 0; i < data["points"].Count; i++) {
			wave.SpawnPoints[i] = ak_EnemySpawnPoint.Generate(data["points"][i.ToString()], parent).GetComponent<ak_EnemySpawnPoint>();
		}

		if (data.Keys.Contains("defending_points") && data["defending_points"] != null) {

			wave.DefendingPoints = new Transform[data["defending_points"].Count];

			GameObject points = new GameObject("DefendingPoints");
			// Defending markers are grouped under one new object beside playerRoute; null entries
			// stay null in the array.
			points.transform.parent = playerRoute.transform.parent;

			for (int i = 0; i < data["defending_points"].Count; i++) {
				if (data["defending_points"][i.ToString()] != null) {
					point = new GameObject("defendingPoint"+i);
					point.transform.parent = points.transform;
					point.transform.position = new ak_Vector3(data["defending_points"][i.ToString()].ToString()).ToVector3();
					wave.DefendingPoints[i] = point.transform;
				}
			}
		}

		// wave_desc
		wave.WaveDesc = string.Empty;
		// Triggers and description default to empty strings, so a missing key leaves them empty
		// rather than null.
		wave.win_trigger = wave.lose_trigger = string.Empty;
		if (data.Keys.Contains("wave_desc") && data["wave_desc"] != null) {
			wave.WaveDesc = data["wave_desc"].ToString();
		}
		if (data.Keys.Contains("win_trigger") && data["win_trigger"] != null) {
			wave.win_trigger = data["win_trigger"].ToString();
		}
		if (data.Keys.Contains("lose_trigger") && data["lose_trigger"] != null) {
			wave.lose_trigger = data["lose_trigger"].ToString();
		}
		
		return wave;
	}
}
