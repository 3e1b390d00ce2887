/*
 * Drives the player through a NavMeshAgent. Move requests set a destination from a coroutine and
 * raise isMoving. Update then watches the agent until it arrives, stops the walk sound and
 * animation, and eases the camera and body toward aimPoint. While moving, Update hands off-mesh
 * links to a jump coroutine that moves the transform itself. Defending positions arrive in
 * point/facing pairs and are cycled by a shared index, and the turning coroutines ease toward a
 * target one frame per step until it is reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Unity;

public class ak_PlayerMoveController : MonoBehaviour
{
	public ak_MovementMotor motor;
	public Camera mainCamera;
	public Vector3 PlayerEulerAngles;
	[HideInInspector]
	public NavMeshAgent nav;
	[HideInInspector]
	public Transform actionPosition;
	[HideInInspector]
	public Transform FacingDirection;
	public List<Transform> DefendingPoints;
	/// <summary>
	/// Index of the next defending point. SetDefendingPoints resets it to 0, and both
	/// AutoDefendingMove and GetCurrentDefendingPoint advance it with wraparound, so they move
	/// through the same cycle.
	/// </summary>
	private int currentDefendingIndex;
	public AnimationCurve CameraAniCurve;
	public AnimationCurve SlideCameraCurve;
	public float MoveSpeed = 8f;
	public float DefendingMoveSpeed = 16f;
	public float AngularSpeed = 160f;
	private float cameraOriginalPos = 0.9f;
	public float xMinLimit = -80f;
	public float xMaxLimit = 80f;
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	public bool isMoving;
	[HideInInspector]
	public bool Focusing;
	private Transform aimPoint;
	private float angularSpeed;
	/// <summary>
	/// Remaining path distance, read at the end of the frame in which a destination was set.
	/// </summary>
	private float totalDistance;
	public List<Transform> DefendingFacingPoints;
	private bool jumping;
	private bool dodging;
	
	public bool Dodging
	{
		get
		{
			return dodging;
		}
		set
		{
			dodging = value;
		}
	}

	/// <summary>
	/// Needs a NavMeshAgent on the same object. PlayerEulerAngles starts as the spawn rotation.
	/// </summary>
	private void Awake()
	{
		nav = GetComponent<NavMeshAgent>();
		angularSpeed = nav.angularSpeed;
		PlayerEulerAngles = base.transform.rotation.eulerAngles;
	}

	private void Start()
	{
		if (mainCamera == null)
		{
			mainCamera = Camera.main;
		}
	}

	private void Update()
	{
		if (isMoving)
		{
			// pathPending is checked first because remainingDistance is not meaningful while the
			// agent is still computing a path.
			if (!nav.pathPending && nav.remainingDistance <= nav.stoppingDistance)
			{
				PlayerEulerAngles = base.transform.rotation.eulerAngles;
				isMoving = false;
				SingletonScript<SoundManager>.Instance.StopEffect("player_walk");
				GetComponent<ak_Player>().BowCamera.PlayerHand.GetComponent<Animation>().Stop("walk");
				nav.Stop();
				if (aimPoint != null)
				{
					Focusing = false;
				}
				// isMoving is already false here, so movingFocus makes this call pass the camera
				// pitch to ak_SimpleConctrol even before the turn converges. A null aimPoint
				// returns zero and rotates nothing.
				focusOnTareget(aimPoint, true);
				aimPoint = null;
				return;
			}
			// The jumping flag stops a second jump coroutine from starting each frame while the
			// agent stays on the same link.
			if (this.nav.isOnOffMeshLink && !this.jumping)
			{
				base.StartCoroutine(Locomotion_Jump(this.nav.currentOffMeshLinkData));
			}
			focusOnTareget(aimPoint, true);
		}
	}

	/// <summary>
	/// Crosses an off-mesh link by hand. The agent is stopped and the body faces the link end
	/// horizontally. The position then moves linearly from start to end with a sine-shaped hop,
	/// after which the link is completed and the agent resumed.
	/// </summary>
	private IEnumerator Locomotion_Jump(OffMeshLinkData link)
	{
		this.jumping = true;
		GetComponent<ak_Player>().BowCamera.PlayerHand.GetComponent<Animation>().Stop("walk");
		
		float jumpSpeed = 4f;
		Vector3 startPos = base.transform.position;
		Vector3 endPos = link.endPos;
		Vector3 horizontalDiff = endPos - startPos;
		float verticalDiff = horizontalDiff.y;
		horizontalDiff.y = 0f;
		Quaternion faceTarget = Quaternion.LookRotation(horizontalDiff);
		
		nav.Stop(true);
		base.transform.rotation = faceTarget;
		// jumpSpeed is in units per second: a 12-unit horizontal gap takes 12 / 4 =
		// 3 seconds, and a zero-length gap skips the loop.
		float duration = horizontalDiff.magnitude / jumpSpeed;
		for (float i = 0f; i < duration; i += Time.deltaTime)
		{
			float percentageComplete = i / duration;
			var currPos = Vector3.Lerp(startPos, endPos, percentageComplete);
			// Sin(pi * t) is 0 at both ends and 1 at t = 0.5, so the hop peaks 0.8 above the
			// straight line at halfway; at t = 0.25 it adds about 0.57.
			currPos.y += 0.8f * Mathf.Sin(3.14159f * percentageComplete);
			base.transform.position = currPos;
			
 			yield return null;
		}
		
		// The loop stops with t just below 1, so the position is snapped to endPos after the link
		// is completed.
		this.nav.CompleteOffMeshLink();
		this.nav.Resume();
		base.transform.position = endPos;
		
		this.jumping = false;
		GetComponent<ak_Player>().BowCamera.PlayerHand.GetComponent<Animation>().Play("walk");
	}

	/// <summary>
	/// Acts only with skill permission, a non-null list and no move in progress. With no defending
	/// points the player defends in place, with one it sidesteps, and with two or more it walks at
	/// DefendingMoveSpeed to the next point in the cycle.
	/// </summary>
	public void Defend()
	{
		if (!SingletonScript<ak_InGameManager>.Instance.CanUseSkill())
		{
			return;
		}
		if(this.DefendingPoints == null)
		{
			return;
		}
		if (isMoving)
		{
			return;
		}

		if (this.DefendingPoints.Count == 0)
		{
			GetComponent<ak_Player>().Defend();
		}
		else if (this.DefendingPoints.Count == 1)
		{
			this.nav.speed = this.DefendingMoveSpeed;
			GetComponent<ak_SidestepMovement>().Sidestep();
		}
		else
		{
			this.nav.speed = this.DefendingMoveSpeed;
			this.AutoDefendingMove();
		}
	}

	public void InitCameraConstraints()
	{
		if (!SingletonScript<ak_InGameManager>.Instance.EditMode)
		{
			// Fields 1 to 4 after splitting on '_' are x min, x max, y min and y max, and field 0
			// is skipped. Fewer than five fields, or a non-integer field, throws. In edit mode the
			// inspector values are passed on instead.
			string[] limits = SingletonScript<ak_Global>.Instance.GetCurrStageConfig().camera_limits.Split(new[] { '_' });
			xMinLimit = int.Parse(limits[1]);
			xMaxLimit = int.Parse(limits[2]);
			yMinLimit = int.Parse(limits[3]);
			yMaxLimit = int.Parse(limits[4]);
		}
		SingletonScript<ak_SimpleConctrol>.Instance.InitCameraConstraints(xMinLimit, xMaxLimit, yMinLimit, yMaxLimit);
	}
	
	public void WaveInit(Transform aimPoint, Transform actionPoint, Transform facingDirection, Transform[] defendingPoints)
	{
		SetAimPoint(aimPoint);
		SetActionPoint(actionPoint);
		SetFacingDirection(facingDirection);
		SetDefendingPoints(defendingPoints);
	}

	public void SetActionPoint(Transform point)
	{
		actionPosition = point;
	}

	public void SetFacingDirection(Transform dir)
	{
		FacingDirection = dir;
	}

	/// <summary>
	/// Even indices become defending points and odd indices their facing points, so [p0, f0, p1,
	/// f1] pairs p0 with f0. A null array leaves both lists empty.
	/// </summary>
	public void SetDefendingPoints(Transform[] points)
	{
		DefendingPoints.Clear();
		DefendingFacingPoints.Clear();
		if (points == null)
		{
			return;
		}
		for (int i = 0; i < points.Length; i++)
		{
			if (i % 2 == 0)
			{
				DefendingPoints.Add(points[i]);
			}
			else
			{
				DefendingFacingPoints.Add(points[i]);
			}
		}
		this.currentDefendingIndex = 0;
	}

	public Transform GetCurrentDefendingPoint()
	{
		// Returns the point at the index, then advances the index and wraps after the last one, so
		// three points yield 0, 1, 2, 0. An empty list throws.
		Transform result = DefendingPoints[currentDefendingIndex];
		currentDefendingIndex = ((currentDefendingIndex != DefendingPoints.Count - 1) ? (currentDefendingIndex + 1) : 0);
		return result;
	}

	public void SetAimPoint(Transform point)
	{
		aimPoint = point;
	}

	public void NormalMove(Vector3 target)
	{
		// The agent steers the rotation here. Defending and dodging turn this off so that
		// focusOnTareget controls the facing.
		nav.updateRotation = true;
		nav.speed = MoveSpeed;
		MoveToPoint(target);
	}

	public void AutoDefendingMove()
	{
		DefendingMove(currentDefendingIndex);
		currentDefendingIndex = ((currentDefendingIndex != DefendingPoints.Count - 1) ? (currentDefendingIndex + 1) : 0);
	}

	public void DefendingMove(int index)
	{
		if (DefendingPoints == null || DefendingPoints.Count == 0)
		{
			return;
		}
		if (index < 0 || index >= DefendingPoints.Count)
		{
			return;
		}
		// A boss takes priority over the paired facing point as the aim target.
		ak_Enemy boss = SingletonScript<ak_InGameManager>.Instance.GetBoss();
		if (boss != null)
		{
			aimPoint = boss.transform;
		}
		else
		{
			aimPoint = DefendingFacingPoints[index];
		}
		Focusing = true;
		ResetPlayerRotate();
		nav.updateRotation = false;
		MoveToPoint(DefendingPoints[index].position);
	}

	public IEnumerator SnipeFocusC(Vector3 target)
	{
		Vector2 direction = focusOnTareget(target);
		// Loops until both squared angle differences returned by focusOnTareget fall below 0.01,
		// then stores the final body rotation.
		while (direction.x >= 0.01f || direction.y >= 0.01f)
		{
			direction = focusOnTareget(target);
			yield return null;
		}
		PlayerEulerAngles = base.transform.rotation.eulerAngles;
	}
	
	public IEnumerator ResetCamera()
	{
		yield return new WaitForSeconds(0.1f);
		// eulerAngles.x runs from 0 to 360. Values above 180 are mapped to negatives, so a pitch
		// of 350 becomes -10 and eases to 0 through small angles. Each frame covers 5 * deltaTime
		// of the gap (about 8% at 60 fps), and the loop stops within 0.5 degrees.
		float rotationX = mainCamera.transform.eulerAngles.x;
		if (rotationX > 180f && rotationX < 360f)
		{
			rotationX -= 360f;
		}
		Vector3 v = mainCamera.transform.eulerAngles;
		while (Mathf.Abs(rotationX) > 0.5f)
		{
			rotationX = Mathf.Lerp(rotationX, 0f, 5f * Time.deltaTime);
			v.x = rotationX;

			SingletonScript<ak_SimpleConctrol>.Instance.SetX(rotationX);
			mainCamera.transform.eulerAngles = v;
			yield return null;
		}
	}

	/// <summary>
	/// A null target returns zero without rotating anything.
	/// </summary>
	private Vector2 focusOnTareget(Transform point, bool movingFocus = false)
	{
		if (point == null)
		{
			return Vector2.zero;
		}
		return focusOnTareget(point.position, movingFocus);
	}

	private Vector2 focusOnTareget(Vector3 point, bool movingFocus = false)
	{
		Vector3 target = point;
		Vector3 direction = (target - mainCamera.transform.position).normalized;
		Quaternion rotationToTarget = Quaternion.LookRotation(direction);
		// The camera goal keeps only pitch and the body goal keeps only yaw. The camera eases at 5
		// * deltaTime and the body at 8 * deltaTime, so the body closes its gap faster.
		rotationToTarget.eulerAngles = new Vector3(rotationToTarget.eulerAngles.x, 0f, 0f);
		mainCamera.transform.localRotation = Quaternion.Lerp(mainCamera.transform.localRotation, rotationToTarget, 5f * Time.deltaTime);
		Quaternion bodyRotationToTarget = Quaternion.LookRotation(direction);
		bodyRotationToTarget.eulerAngles = new Vector3(0f, bodyRotationToTarget.eulerAngles.y, 0f);
		base.transform.localRotation = Quaternion.Lerp(base.transform.localRotation, bodyRotationToTarget, 8f * Time.deltaTime);
		// These are squared angles between the facing and the goal's facing rather than cosines, so
		// a wrap such as 359 against 1 reads as 2 degrees apart.
		float cameraAngleSqr = Mathf.Pow(Vector3.Angle(rotationToTarget * Vector3.forward, mainCamera.transform.localRotation * Vector3.forward), 2);
		float bodyAngleSqr = Mathf.Pow(Vector3.Angle(bodyRotationToTarget * Vector3.forward, base.transform.localRotation * Vector3.forward), 2);
		// When both angles have converged, or a moving focus runs after movement ended, the camera
		// pitch is passed to SetY after resetXY, with values above 180 made negative (350 becomes
		// -10).
		if ((cameraAngleSqr < 0.01f && bodyAngleSqr < 0.01f) || (movingFocus && !this.isMoving))
		{
			float rotationX;
			if (mainCamera.transform.eulerAngles.x > 180f)
			{
				rotationX = mainCamera.transform.eulerAngles.x - 360f;
			}
			else
			{
				rotationX = mainCamera.transform.eulerAngles.x;
			}
			
			SingletonScript<ak_SimpleConctrol>.Instance.resetXY();
			SingletonScript<ak_SimpleConctrol>.Instance.SetY(rotationX);
		}
		return new Vector2(cameraAngleSqr, bodyAngleSqr);
	}


	public void ResetPlayerRotate()
	{
	}

	public void MoveToPoint(Vector3 target)
	{
		StartCoroutine(moveToPointC(target));
	}

	/// <summary>
	/// The target is flattened to the current height, and isMoving makes Update watch for arrival.
	/// </summary>
	private IEnumerator moveToPointC(Vector3 target)
	{
		target.y = transform.position.y;
		nav.SetDestination(target);
		
		this.isMoving = true;
		SingletonScript<SoundManager>.Instance.PlayEffect("player_walk");
		GetComponent<ak_Player>().BowCamera.PlayerHand.GetComponent<Animation>().Play("walk");

		yield return new WaitForEndOfFrame();

		totalDistance = nav.remainingDistance;
	}

	public void DodgeAction(Vector3 target, Transform _aimPoint)
	{
		StartCoroutine(DodgeActionC(target, _aimPoint));
	}

	/// <summary>
	/// Works like moveToPointC but also sets the aim point and turns off agent rotation, with no
	/// walk sound or animation, and keeps the current agent speed.
	/// </summary>
	private IEnumerator DodgeActionC(Vector3 target, Transform _aimPoint)
	{
		aimPoint = _aimPoint;
		target.y = transform.position.y;
		nav.SetDestination(target);
		nav.updateRotation = false;
		isMoving = true;
		
		yield return new WaitForEndOfFrame();
		
		totalDistance = nav.remainingDistance;
	}



	public bool Jumping()
	{
		return this.jumping;
	}

	public bool IsMoving()
	{
		return isMoving;
	}

	public void SetNavSpeed(float speed)
	{
		SetNavSpeedWithRate(1f);
	}

	/// <summary>
	/// The rate scales MoveSpeed, so 0.5 with the default 8 gives a speed of 4.
	/// </summary>
	public void SetNavSpeedWithRate(float rate)
	{
		this.nav.speed = rate * this.MoveSpeed;
	}

	/// <summary>
	/// Steps SnipeFocusC by hand, one step per frame. A null transform ends at once.
	/// </summary>
	public IEnumerator TurningC(Transform facingDirection)
	{
		if (facingDirection != null)
		{
			IEnumerator snipeFocusC = SnipeFocusC(facingDirection.position);
			while (snipeFocusC.MoveNext())
			{
				yield return null;
			}
		}
	}

	public IEnumerator TurningC(Vector3 facingDirection)
	{
		IEnumerator snipeFocusC = SnipeFocusC(facingDirection);
		while (snipeFocusC.MoveNext())
		{
			yield return null;
		}
	}

	/// <summary>
	/// Yaw-only turn. The target height is set to the body's height so no pitch is added. Each
	/// frame the body rotates by deltaTime * turningSmooth of the remaining gap (about 17% at 60
	/// fps for 10) until within 2 degrees, then it snaps to the goal and records PlayerEulerAngles.
	/// </summary>
	public IEnumerator FixedYTurningC(Transform facingDirection, float turningSmooth)
	{
		if (facingDirection != null)
		{
			Vector3 v = facingDirection.position;
			v.y = base.transform.position.y;
			Quaternion wishRotation = Quaternion.LookRotation(v - base.transform.position);
			while (Quaternion.Angle(base.transform.rotation, wishRotation) > 2f)
			{
				base.transform.rotation = Quaternion.Lerp(base.transform.rotation, wishRotation, Time.deltaTime * turningSmooth);
				yield return null;
			}
			base.transform.rotation = wishRotation;
			PlayerEulerAngles = base.transform.rotation.eulerAngles;
		}
	}

	public IEnumerator FixedYTurningC(Vector3 facingDirection, float turningSmooth)
	{
		Vector3 v = facingDirection;
		v.y = base.transform.position.y;
		Quaternion wishRotation = Quaternion.LookRotation(v - base.transform.position);
		while (Quaternion.Angle(base.transform.rotation, wishRotation) > 2f)
		{
			base.transform.rotation = Quaternion.Lerp(base.transform.rotation, wishRotation, Time.deltaTime * turningSmooth);
			yield return null;
		}
		base.transform.rotation = wishRotation;
		PlayerEulerAngles = base.transform.rotation.eulerAngles;
	}
}
