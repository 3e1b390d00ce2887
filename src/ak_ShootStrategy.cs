/*
 * Runs a bow shot through drawing, releasing and reloading. Calls are expected in this order:
 * DrawBow, then PowerUpBow on every held frame, then ReleaseBow or ForceRelease. The time spent
 * drawing raises the launch force and the fraction of Range the shot may reach. Subclasses turn
 * these values into an arrow in LaunchArrow, using CalcAimPoint and CalcLaunchTheta. The shared
 * draw state (currentLerpTime, arrowForce, IsAiming, shaking) is reset after each release.
 * Cooldown and reload run as coroutines that are started and stopped by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ak_ShootStrategy : MonoBehaviour
{
	public ArrowType arrowType;
	
	/// <summary>
	/// Seconds elapsed in the current cooldown, counted up by coolDownC.
	/// </summary>
	private float cdTimer;
	
	public bool IsReady = true;

	//孩子引当前使用的手 
	[HideInInspector]
	public GameObject HandObj;

	/// <summary>
	/// Lies between minimumArrowForce and maximumArrowForce while drawing. It is scaled by the
	/// bow's upgrade speed at release, then set back to the minimum.
	/// </summary>
	private float arrowForce;
	
	//站立瞄准时的最小力
	[SerializeField]
	private float minimumArrowForce = 5.0f;
	
	//完全拉满弓时的最大力
	[SerializeField]
	private float maximumArrowForce = 50.0f;
	
	//拉满弓所需的时间
	[SerializeField]
	private float lerpTime = 0.7f;
	
	//发射的箭的最小时间，或者直接说安装箭时间。少于此时间，不会安装箭
	private float minDrawTime = 0.18f;

	// 偏射时间最大的射击范围
	public float Range = 35;
	
	// 箭上的手的位置
	[SerializeField]
	private Transform arrowPosition;
	
	// 可用箭
	public List<GameObject> ArrowObjList = new List<GameObject>();

	//是否忽略时间缩放
	[HideInInspector]
	public bool IgnoreTimeScale = true;
	
	//用于拉弓箭的时间。和lerpTime有关联
	private float currentLerpTime;
	
	//目前处于准备状态
	[HideInInspector]
	public bool Preparing;
	
	//摄像机抖动前的缓冲时间
	public float PunishTimeLine = 1f;
	
	/// <summary>
	/// Makes the Shake animation start only once per draw. AfterShoot clears it.
	/// </summary>
	private bool shaking;
	
	/// <summary>
	/// Set by Aiming on each drawing frame and cleared by AfterShoot. ForceRelease(false) checks it
	/// to skip when no draw is in progress.
	/// </summary>
	[HideInInspector]
	public bool IsAiming;

	[HideInInspector]
	public ak_UIReticle reticle;

	public float CoolDown = 1.5f;

	[HideInInspector]
	public GameObject SplitReticleObj;

	//瞄准的目标列表
	private List<GameObject> targets;

	protected ak_Player player;

	protected ak_CameraController cameraController;

	public GameObject arrowObj;

	/// <summary>
	/// Guards Init so that arrows are not added to ArrowObjList twice when Init is called again.
	/// </summary>
	private bool inited;
	
	private RaycastHit enemyRaycastHit;
	
	//获取贝兹，并且根据等级调整相关属性
	void Awake ()
	{
		// Upgrades scale the reach and the draw timings. For example, convergent 0.8 turns
		// lerpTime 0.7 into 0.56 and minDrawTime 0.18 into 0.144, so the bow fills and arms
		// faster.
		jalriNor.Excel.UpgradeConfig upgradeConfig = ak_GameData.Instance.GetEquipedBowUpgrade();
		if(upgradeConfig != null)
		{
			Range *= upgradeConfig.range;
			lerpTime *= upgradeConfig.convergent;
			minDrawTime *= upgradeConfig.convergent;
		}
	}

	void Start()
	{
		// The list must exist before findTargets calls Clear on it.
		targets = new List<GameObject>();
		Init();
	}
	
	void Update()
	{
		if (Camera.main == null) {
			return;
		}
		Vector2 screenCentralPoint = new Vector2(Screen.width/2, Screen.height/2);
		Ray ray = Camera.main.ScreenPointToRay(screenCentralPoint);
		// An aim event is posted only when the centre ray hits something: the entity when it is an
		// enemy, null otherwise. A complete miss posts nothing.
		if(Physics.Raycast(ray, out enemyRaycastHit, Mathf.Infinity))
		{
			ak_BaseGameEntity e = ak_BaseGameEntity.GetRealEntity(enemyRaycastHit.collider.gameObject);
			if(e is ak_Enemy)
			{
				ak_EventManager.Instance.Post<ak_AimAtEntityEvent>(new ak_AimAtEntityEvent(e, enemyRaycastHit.collider));
			}
			else
			{
				ak_EventManager.Instance.Post<ak_AimAtEntityEvent>(null);
			}
		}		
	}

	public virtual void Init()
	{
		if (inited) {
			return;
		}
		// Relies on an object tagged Player that has ak_Player; Init fails if that object is
		// missing.
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<ak_Player>();
		Camera main = jalriNor.Unity.SingletonScript<ak_InGameManager>.Instance.GetMainCamera();
		if (main != null) {
			cameraController = main.GetComponent<ak_CameraController>();
		}
		arrowForce = minimumArrowForce;
		// Every arrow model under the bow camera is hidden and listed. The model whose list index
		// equals the numeric value of arrowType becomes this strategy's arrow and is parked on the
		// bow's anchor.
		for(int i = 0; i < player.BowCamera.Arrows.Count; i++)
		{
			GameObject arrow = player.BowCamera.Arrows[i].gameObject;
			ArrowObjList.Add(arrow);
			arrow.SetActiveRecursively(false);
			if (i == (int)arrowType) {
				arrowObj = ArrowObjList[i];
			}
		}
		if (arrowObj != null) {
			arrowObj.SetActiveRecursively(true);
			arrowObj.transform.parent = player.BowCamera.BowController.ArrowAnchor;
			arrowObj.transform.localPosition = Vector3.zero;
			arrowObj.transform.localEulerAngles = new Vector3(0, 90, 180);
		}
		HandObj = player.BowCamera.PlayerHand.gameObject;
		HandObj.GetComponent<Animation>()["Draw"].speed = 0.6f;
		HandObj.GetComponent<Animation>()["Shake"].speed = 0.8f;
		HandObj.GetComponent<Animation>()["walk"].speed = 1.5f;
		inited = true;
	}
	
	//射击冷却计时
	public void StartCoolDown()
	{
		// Stopping the coroutine by name first means a repeated call restarts the timer from zero
		// instead of running two timers at once.
		StopCoroutine("coolDownC");
		StartCoroutine("coolDownC");
	}
	
	//射击冷却计时方法
	IEnumerator coolDownC()
	{
		IsReady = false;
		cdTimer = 0.0f;
		while (cdTimer < CoolDown) {
			cdTimer += Time.deltaTime;
			// Posts the fill fraction of the cooldown. With CoolDown 1.5 and 0.75 s gone, it sends
			// 0.5. The last post can slightly exceed 1, because the time is added before the
			// check.
			ak_EventManager.Instance.Post<ak_SkillCDUpdate>(new ak_SkillCDUpdate(arrowType, 1.0f * cdTimer / CoolDown));
			yield return null;
		}
		IsReady = true;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Ray r = new Ray(transform.position, transform.forward);
		RaycastHit hit;
		if (Physics.Raycast(r, out hit, Mathf.Infinity)) {
			Gizmos.DrawLine(r.origin, hit.point);
		}
		Gizmos.color = Color.green;
		Vector2 point = new Vector2(Screen.width / 2, Screen.height / 2);
		if (Camera.main != null) {
			r = Camera.main.ScreenPointToRay(point);
			if (Physics.Raycast(r, out hit, Mathf.Infinity)) {
				Gizmos.DrawLine(r.origin, hit.point);
			}
		}
	}
	
	/// <summary>
	/// 激活可用的准星图集
	/// </summary>
	/// <param name="active">If set to <c>true</c> active.</param>
	public virtual void SetRecticleActive(bool active)
	{
		if (jalriNor.Unity.SingletonScript<ak_PlayingUIManager>.Instance.Reticle != null) {
			jalriNor.Unity.SingletonScript<ak_PlayingUIManager>.Instance.Reticle.SetActive(active);
		}
	}
	
	/// <summary>
	/// 停止准备装箭
	/// </summary>
	public void StopPrepare()
	{
		StopCoroutine("PrepareC");
	}

	/// <summary>
	/// 准备装箭
	/// </summary>
	public void Prepare()
	{
		StopCoroutine("PrepareC");
		StartCoroutine("PrepareC");
	}
	
	/// <summary>
	/// 装箭过程
	/// </summary>
	IEnumerator PrepareC()
	{
		Preparing = true;

		HandObj.GetComponent<ak_PlayerHand>().PlayAnimation("Prepare", false);
		
		Animation anim = HandObj.GetComponent<Animation>();
		AnimationState state = anim["Prepare"];
		state.speed = 0.3f;
		// WaitForSeconds runs on scaled time, so multiplying by timeScale keeps the real wait
		// equal to the clip length. A 0.6 s clip at speed 0.3 gives 2 s; at timeScale 0.5 this
		// becomes a 1 s scaled wait, which is still 2 real seconds.
		float time = state.length / state.speed;
		if(IgnoreTimeScale)
		{
			time *= Time.timeScale;
		}
		BindArrowToHand();
		arrowObj.SetActiveRecursively(false);

		// The arrow stays hidden in the hand for the first tenth of the reload. It then shows, and
		// for the last nine tenths it is moved to the string.
		yield return new WaitForSeconds(time * 0.1f);
		arrowObj.SetActiveRecursively(true);
		yield return new WaitForSeconds(time * 0.9f);

		BindArrowToString();
		Preparing = false;
		HandObj.GetComponent<ak_PlayerHand>().PlayAnimation("Idle", false);
	}

	/// <summary>
	/// 把箭放在手掌心
	/// </summary>
	public void BindArrowToHand()
	{
		// The local pose puts the arrow in the hand's anchor. Hiding it here is matched by
		// BindArrowToString showing it again.
		arrowObj.transform.parent = player.BowCamera.PlayerHand.ArrowAnchor;
		arrowObj.transform.localPosition = Vector3.zero;
		arrowObj.transform.localEulerAngles = new Vector3(-90, 0, 0);
		if (arrowObj.active) {
			arrowObj.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// 把箭装弓弦上
	/// </summary>
	public void BindArrowToString()
	{
		arrowObj.transform.parent = player.BowCamera.BowController.ArrowAnchor;
		arrowObj.transform.localPosition = Vector3.zero;
		arrowObj.transform.localEulerAngles = new Vector3(0, -90, 0);
		if (!arrowObj.active) {
			arrowObj.SetActiveRecursively(true);
		}
	}

	/// <summary>
	/// 拉弓时入口
	/// </summary>
	public void DrawBow()
	{
		jalriNor.Unity.SingletonScript<SoundManager>.Instance.PlayEffect("player_bowReady");
		HandObj.GetComponent<ak_PlayerHand>().PlayAnimation("Draw", false);
		if (player.BowCamera.BowController != null) {
			player.BowCamera.BowController.PlayDrawAni();
		}
		if (arrowObj != null) {
			arrowObj.SetActiveRecursively(true);
		}
		// The reticle only receives draw callbacks while its object is active; the same check
		// guards Drawing and ExitDraw.
		if (jalriNor.Unity.SingletonScript<ak_PlayingUIManager>.Instance.Reticle != null && jalriNor.Unity.SingletonScript<ak_PlayingUIManager>.Instance.Reticle.gameObject.active) {
			jalriNor.Unity.SingletonScript<ak_PlayingUIManager>.Instance.Reticle.EnterDraw();
		}
		OnDraw();
	}

	public virtual void OnDraw()
	{

	}

	/// <summary>
	/// 拉弓中
	/// </summary>
	public virtual void PowerUpBow()
	{
		// Ticks with unscaled time when IgnoreTimeScale is set, so slow motion does not slow the
		// draw.
		currentLerpTime += IgnoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		// For example, with lerpTime 0.7, holding for 0.35 s gives a rate of 0.5 and a force of
		// 27.5 with the default limits 5 and 50.
		float lerpRate = Mathf.Clamp01(currentLerpTime / lerpTime);
		arrowForce = Mathf.Lerp(minimumArrowForce, maximumArrowForce, lerpRate);	
		if (jalriNor.Unity.SingletonScript<ak_PlayingUIManager>.Instance.Reticle != null && jalriNor.Unity.SingletonScript<ak_PlayingUIManager>.Instance.Reticle.gameObject.active) {
			jalriNor.Unity.SingletonScript<ak_PlayingUIManager>.Instance.Reticle.Drawing(lerpRate);
		}
		// Passes the time held beyond a full draw, which is negative until the bow is fully drawn.
		Aiming(currentLerpTime - lerpTime);
	}
	
	public virtual void Aiming(float overDrawTime)
	{
		IsAiming = true;
		//开始打板了
		if (overDrawTime > PunishTimeLine) {
			cameraController.StartSway();
			if (!shaking) {
				HandObj.GetComponent<ak_PlayerHand>().PlayAnimation("Shake", false);
				shaking = true;
			}
		}
	}

	/// <summary>
	/// 释放弓箭
	/// 对应的地图拖动回来有个速度变化
	/// </summary>
	public virtual void ReleaseBow()
	{
		bool shooted = false;
		// A release held for less than minDrawTime fires nothing. The reload, event, cleanup and
		// zoom-out below still run, with shooted false.
		if (currentLerpTime >= minDrawTime) //如果拉弓的时间少于最小值，表示本次取消射箭
		{
			jalriNor.Unity.SingletonScript<ak_InGameManager>.Instance.AddShootCount();
			if (arrowType != ArrowType.NormalShot) {
				jalriNor.Unity.SingletonScript<ak_InGameManager>.Instance.UseSpecialArrow = true;
			}
			jalriNor.Excel.UpgradeConfig upgradeConfig = ak_GameData.Instance.GetEquipedBowUpgrade();
			if(upgradeConfig != null)
			{
				// The upgrade multiplier is applied only to this shot's force. The clamped draw
				// rate below also limits how far of Range the aim may reach.
				arrowForce *= upgradeConfig.speed;
			}
			// 发射箭
		LaunchArrow(Mathf.Clamp01(currentLerpTime / lerpTime), arrowPosition.position, arrowForce);
			shooted = true;
		}	
		//射箭相关动作逻辑
		HandObj.GetComponent<ak_PlayerHand>().PlayAnimation("Idle", false);
		// The reload starts right after every release, shot or cancelled.
		StartCoroutine("PrepareC");
		if (player.BowCamera.BowController != null) {
			player.BowCamera.BowController.PlayBowRelease();
		}
		// 射击事件
		ak_EventManager.Instance.Post<ak_AfterShootEvent>(new ak_AfterShootEvent(arrowType, shooted));
		// Runs after the event post, so listeners see shooted before subclasses switch arrows or
		// start cooldowns.
		AfterShoot(shooted);
		arrowObj.SetActiveRecursively(false);
		
		//收弓后的复位操作
		arrowForce = minimumArrowForce;
		currentLerpTime = 0;
		if (jalriNor.Unity.SingletonScript<ak_PlayingUIManager>.Instance.Reticle != null && jalriNor.Unity.SingletonScript<ak_PlayingUIManager>.Instance.Reticle.gameObject.active) {
			jalriNor.Unity.SingletonScript<ak_PlayingUIManager>.Instance.Reticle.ExitDraw();
		}
		// The zoom-out speed depends on shooted: it is slower when no arrow left.
		jalriNor.Unity.SingletonScript<ak_InGameManager>.Instance.GetComponent<ak_TelescopeView>().Zoom(false, shooted);
	}

	public virtual void ForceRelease(bool initFlag = true)
	{
		// With initFlag false the call does nothing unless a draw is in progress. The default true
		// always resets.
		if (!initFlag && !IsAiming) {
			return;
		}
		HandObj.GetComponent<ak_PlayerHand>().PlayAnimation("Idle", false);
		if (player.BowCamera.BowController != null) {
			player.BowCamera.BowController.PlayIdle();
		}
		//射箭相关动作逻辑
		BindArrowToString();
		
		// Counts as a non-shot, so subclasses start no cooldown and switch no arrow.
		AfterShoot(false);
		
		//收弓后的复位操作
		arrowForce = minimumArrowForce;
		currentLerpTime = 0;
		if (jalriNor.Unity.SingletonScript<ak_PlayingUIManager>.Instance.Reticle != null && jalriNor.Unity.SingletonScript<ak_PlayingUIManager>.Instance.Reticle.gameObject.active) {
			jalriNor.Unity.SingletonScript<ak_PlayingUIManager>.Instance.Reticle.ExitDraw();
		}
		// Always zooms out at the full ZoomOutSpeed, as after a real shot.
		jalriNor.Unity.SingletonScript<ak_InGameManager>.Instance.GetComponent<ak_TelescopeView>().Zoom(false, true);
	}
	
	/// <summary>
	/// 预留-发射箭
	/// </summary>
	public virtual void LaunchArrow(float lerpRate, Vector3 position, float force)
	{
	}
	
	/// <summary>
	/// 发射箭后
	/// </summary>
	public virtual void AfterShoot(bool shooted = false)
	{
		// Needs cameraController, which Init sets only when the main camera was found.
		IsAiming = false;
		cameraController.StopSway();
		shaking = false;
	}

	/// <summary>
	/// 远射后，瞄向瞄准后赋予相关属性
	/// </summary>
	/// <param name="num">Number.</param>
	public void findTargets(int num)
	{
		targets.Clear();
		// The manager's list replaces the cleared one rather than filling it.
		targets = jalriNor.Unity.SingletonScript<ak_InGameManager>.Instance.GetTargets(num);
	}

	/// <summary>
	/// 消除一个已经瞄准过的目标
	/// </summary>
	/// <param name="index">Index.</param>
	public void RemoveTargetAt(int index)
	{
		targets.RemoveAt(index);
	}

	/// <summary>
	/// 获取瞄准的目标列表
	/// </summary>
	/// <returns>The targets.</returns>
	public List<GameObject> GetTargets()
	{
		return targets;
	}
	
	/// <summary>
	/// 计算发射角度
	/// </summary>
	public Vector3 CalcAimPoint(Vector3 bowPosition, Vector3 targetPoint, float velocity, float G, float lerpRate)
	{
		// Rotates the problem into a vertical plane. The target is flattened to the bow's height,
		// and the rotation turns that horizontal direction onto +Z. Local z is then the distance
		// along the ground, and local y the height difference.
		Vector3 analogPoint = new Vector3(targetPoint.x, bowPosition.y, targetPoint.z);
		Vector3 analogDirection = analogPoint - bowPosition;
		Quaternion rotation = Quaternion.FromToRotation(analogDirection, Vector3.forward);
		// Any roll is dropped, so the vertical plane stays upright.
		if (rotation.eulerAngles.z != 0) {//Z轴正常应该为0，如果为其它的话，视为屏幕发生旋转，不采用
			Vector3 tmpEulerAngles = rotation.eulerAngles;
			rotation.eulerAngles = new Vector3(tmpEulerAngles.x, tmpEulerAngles.y, 0);
		}
		
		Vector3 adjustPoint = rotation * (targetPoint - bowPosition);
		
		// Reach grows with draw. With Range 35 at a draw rate of 0.5, the target is pulled back
		// along its direction to 17.5 units.
		if (adjustPoint.magnitude > Range * lerpRate) {
			adjustPoint = Range * lerpRate * adjustPoint.normalized;
		}
		float v = velocity;
		float x = adjustPoint.z;
		float y = adjustPoint.y;
		Vector2 launchTheta = CalcLaunchTheta (x, y, v, G);
		// =>Vx, Vy
		rotation = Quaternion.Inverse(rotation);
		// Only the launch angle is used. The aim point is set at the same ground distance, at the
		// height that angle reaches, and then rotated back to world space.
		y = Mathf.Tan(launchTheta.x) * x;
		Vector3 aimPoint = rotation * new Vector3 (0, y, x) + bowPosition;
		return aimPoint;
	}
	
	/// <summary>
	/// 计算发射角度
	/// <remarks>
	/// X							: Distance
	/// Y							: Height
	/// V							: Launch Velocity
	/// G							: Gravity
	/// </remarks>
	/// </summary>
	public Vector2 CalcLaunchTheta(float X, float Y, float V, float G)
	{
		// Returns the launch angle in radians in x and the flight time in y. CalcAimPoint reads
		// only x.
		float theta, needTime;
		if(G == 0)
		{
			// Without gravity the shot flies straight. X 10, Y 10 and V 20 give atan(1) ≈ 0.785
			// rad and 14.14 / 20 ≈ 0.71 s.
			theta = Mathf.Atan (Y / X);
			needTime = Mathf.Sqrt (X * X + Y * Y) / V;
			return new Vector2(theta, needTime);
		}
		// This is the discriminant of the projectile angle equation. When it is negative, no angle
		// reaches the point at this speed, and a zero vector is returned, which gives a level
		// shot.
		float discriminant = Mathf.Pow(V, 4) - G * (G * X * X - 2 * Y * V * V);
		if (discriminant < 0)
		{
			return Vector2.zero;
		}
		float theta1 = Mathf.Atan((-V * V + Mathf.Sqrt(discriminant)) / (G * X));

		float theta2 = Mathf.Atan((-V * V - Mathf.Sqrt(discriminant)) / (G * X));
		// Of the two angles that reach the point, the smaller one is kept, which gives the flatter
		// trajectory.
		if(theta1 > theta2)
		{
			theta1 = theta2;
		}
		needTime = X / (V * Mathf.Cos(theta1));
		return new Vector2(theta1, needTime);
	}
}
