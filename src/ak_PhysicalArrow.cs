/*
 * Extends the ballistic arrow with a predicted hit and an optional slow-motion last-shot effect.
 * On high or mid system levels, AddForce leads to checkLastShoot, which simulates the trajectory
 * ahead in preCalcHitResult, then counts predicted kills and decides whether the shot ends the
 * wave. If so, or when the factory always plays the effect on a predicted hit, it spawns the
 * last-shot camera components and slows the arrow. flying advances the arrow each frame, by
 * raycast normally or, during the effect, by stopping at the predicted hit point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using jalriNor.Unity;
using jalriNor.Excel;

/// <summary>
/// Handling real physical movement of an arrow
/// </summary>
public class ak_PhysicalArrow : ak_BallisticObject
{
  /****************************[ private fields ]****************************/
  /// <summary>
  /// The scripting of the arrow.
  /// </summary>
  private ak_Arrow arrowScript;


  /// <summary>
  /// Certifies that the last shoot effect is currently progressing.
  /// </summary>
  private bool lastShootEffectPlaying;
  
  /// <summary>
  /// The slow motion's ratio.
  /// </summary>
  private float slowMotionRatio = 0.4f;
  
  /*****************************[ public fields ]******************************/
  /// <summary>
  /// Indicates whether arrow's slow motion played already or not.
  /// </summary>
  public bool ArrowSlowMotionPlayed;
  /// <summary>
  /// Kill count 
  /// </summary>
  [HideInInspector]
  public int KillCount;
  
  /// <summary>
  /// Collider of the first predicted hit, written by preCalcHitResult when its simulation hits
  /// something and read by the kill and slow-motion checks.
  /// </summary>
  public Collider hitCollider;

  /// <summary>
  /// Simulated seconds until the predicted hit, or the whole simulated span if none was found;
  /// checkLastShoot divides it by slowMotionRatio to get the effect's length.
  /// </summary>
  public float FlyTime;

  public Vector3 LastShootHitPoint;
  /// <summary>
  /// Bounds for slowMotionRatio: the ratio grows from 0.1 toward 0.2 as the predicted hit gets
  /// farther away.
  /// </summary>
  private float maxSlowMotionRatio = 0.2f;
  private float minSlowMotionRatio = 0.1f;
  
  /// <summary>
  /// Contains points of last shoot's trajectory.
  /// </summary>
  public List<Vector3> LastShootPoints;
  
  /// <summary>
  /// Gravity applied to the arrow's vertical speed.
  /// </summary>
  public static float Gravity = -9.8f;
  
  /*********************************[ fields ]***********************************/
   private float sqrDistanceToHitpoint = float.MaxValue;
  
  private string lastShootCompPath = string.Empty;
  
  /*******************************[ constructor ]********************************/
  
  public ak_PhysicalArrow () {}
  
  
  /*********************************[ Awake ]************************************/
  protected override void Awake() {
    this.arrowScript = GetComponent<ak_Arrow>();
    
    if(this.arrowScript.ArrowModel != null)
    {
    	// maybe this map is not arrow_flick map
    	ak_ArrowRotation ar;
    	ar = this.arrowScript.ArrowModel.GetComponent<ak_ArrowRotation>();
    	if(ar != null)
    	{
    		ar.enabled = false;
    	}
    }
    
    
    this.lastShootEffectPlaying = false;
    this.ArrowSlowMotionPlayed = false;
    
    this.LastShootPoints = new List<Vector3>();
    this.KillCount = 0;
    
    // Clears the factory's shared flag so a new arrow starts outside the effect; checkLastShoot
    // sets it and flying clears it again.
    SingletonScript<ak_ArrowFactory>.Instance.LastShootEffectPlaying = false;
    
  }
  
  /*********************************[ Start ]************************************/
  void Start () {
  
  }
  
  public override void AddForce(Vector3 force)
  {
  	base.AddForce(force);
  	// Runs after the base call, so the prediction simulates from whatever velocity the launch
  	// leaves.
  	checkLastShoot();
  }
  

  
  
  /// <summary>
  /// check if we need to render the last shoot effect
  /// </summary>
  private void checkLastShoot()
  {
  	if (this.arrowScript == null)
  		return;

    // determine slowMotion need important case, as this will lost some user experience
    if(!SysInfoManager.IsSysLevelHighOrMid)
	    return;  
  	
    // StartCoroutine runs preCalcHitResult at once up to its only yield, at the end, so
    // hitCollider, LastShootHitPoint and FlyTime are already set for the lines below.
    this.StartHitResultCalc();
    
    this.lastShootCompPath = "Prefabs/Effects/LastShootComps" ;
    
    this.KillCount = this.CalcKillCount(this.arrowScript, this.hitCollider);
    bool slowMotionNeed = ShouldPlaySlowMotion(this.arrowScript, this.hitCollider);

    // AlwaysPlayLastShootEffect forces the camera effect on any predicted hit, even when no
    // wave-ending kill is predicted; only a real slow-motion case switches the playing state.
    if(slowMotionNeed || (SingletonScript<ak_ArrowFactory>.Instance.AlwaysPlayLastShootEffect() && this.hitCollider != null))
    {
      GameObject lastShootCompPrefab = Resources.Load(this.lastShootCompPath) as GameObject;
	    GameObject lastShootCompObj = Object.Instantiate(lastShootCompPrefab) as GameObject;
	    
	    lastShootCompObj.transform.parent = this.transform;
	    lastShootCompObj.transform.localPosition = Vector3.zero;
	    lastShootCompObj.transform.localEulerAngles = Vector3.zero;
	
	    ak_ArrowCamera arrowCamera = lastShootCompObj.GetComponent<ak_LastShootComps>().Camera;
	    GameObject arrowModel = this.arrowScript.ArrowModel;
	    
	    ak_LastShootArrow lastShootArrow = this.gameObject.AddComponent<ak_LastShootArrow>();
	    lastShootArrow.Init(arrowCamera, arrowModel);
	
  	    foreach( TrailRenderer tr in this.transform.GetComponentsInChildren<TrailRenderer>() )
  	    {
  				tr.startWidth = 0.02f;
  	    }
	    
	    // ============== ajustment of the slowmotion' speed  ============
	    float distToHitScale = ((this.hitCollider.transform.position - this.transform.position).magnitude); // in scale 0-100
	    // Lerp clamps its factor to 0..1: a hit 50 units away gives 0.1 + 0.5 × 0.1 = 0.15, and
	    // anything 100 or more away gives 0.2. With FlyTime 1.0 and ratio 0.15 the effect is asked
	    // to last about 6.7 seconds.
	    slowMotionRatio = Mathf.Lerp(this.minSlowMotionRatio, this.maxSlowMotionRatio, distToHitScale/100f);
	    // ============================================================
	    
	    lastShootArrow.PlayEffect(this.FlyTime/this.slowMotionRatio, 2f/*arrow last shoot animation's faster than time scaled 2.0f*/);
	    
	    this.lastShootEffectPlaying = true;
	    SingletonScript<ak_ArrowFactory>.Instance.LastShootEffectPlaying = true;
	    
	    if(slowMotionNeed)
	    {
	    	SingletonScript<ak_InGameManager>.Instance.playingState = ak_PlayingStateEnum.LastShootEffecting;
	    }

	    this.arrowScript.GetComponent<Collider>().enabled = false;
	    
      // Reticle and HP bars are hidden here; flying shows the reticle again on the hit and calls
      // ActiveHpBars when the arrow reaches the predicted point.
      SingletonScript<ak_PlayingUIManager>.Instance.Reticle.SetActive(false);
      SingletonScript<ak_PlayingUIManager>.Instance.HpBarPanel.SetActiveRecursively(false);
      
      SingletonScript<SoundManager>.Instance.PlayEffect("arrow_slowFly", false);
    }
  }
  
  /// <summary>
  /// Predicts how many enemies the hit kills: none without a collider, the drum's own count for an
  /// oil drum, one for an enemy the arrow can kill, plus the explosive arrow's extra count for an
  /// ExplosiveShot.
  /// </summary>
  public int CalcKillCount(ak_Arrow arrow, Collider _hitCollider)
  {
  	if(_hitCollider == null)
  		return 0;
  	
  	ak_BaseGameEntity hitEntity =  ak_BaseGameEntity.GetRealEntity(_hitCollider.gameObject);
	
  	int ret = 0;
  	
  	if(hitEntity is ak_OilDrum)
	{
		ret = (hitEntity as ak_OilDrum).CalcKillCount();
	}
	else
	if(hitEntity is ak_Enemy)
	{
		ak_WaveManager waveManager = SingletonScript<ak_InGameManager>.Instance.WaveManager;
      	
      	ak_Enemy enemy = hitEntity as ak_Enemy;
      	
      	bool canKill = enemy.CanKill(arrow, _hitCollider);
		bool isNormalEnemy = enemy.SpawnItemConfig.entity_type.Equals("Enemy");
		
		if(canKill)
		{
			ret = 1;
		}
	}
	
	if(arrow.type == ArrowType.ExplosiveShot)
	{
		ret += (arrow as ak_ArrowExplosive).CalcExKillCount();
	}
	
  	return ret;
  }
  
  
  /// <summary>
  /// True when the predicted hit should end the wave in slow motion; never on low system levels,
  /// for split shots, without a collider, or on vehicles.
  /// </summary>
  public bool ShouldPlaySlowMotion(ak_Arrow arrow, Collider _hitCollider)
  {
  	if(!SysInfoManager.IsSysLevelHighOrMid)
    	return false;
  	
  	if(this.arrowScript == null || this.arrowScript.type == ArrowType.SplitShot)
  		return false;
  	
  	if(_hitCollider == null)
  		return false;
  	
  	ak_BaseGameEntity hitEntity = ak_BaseGameEntity.GetRealEntity(_hitCollider.gameObject);
  	if(hitEntity is ak_OilDrum && (hitEntity as ak_OilDrum).CanKillAllAliveEnemies())
  	{
  		return true;
  	}
  	
  	if(hitEntity is ak_Vehicle)
  	{
  		return false;
  	}
  	
  	if(hitEntity is ak_Enemy && !(hitEntity as ak_Enemy).IsDead())
  	{
  		ak_WaveManager waveManager = SingletonScript<ak_InGameManager>.Instance.WaveManager;
      	
      	ak_Enemy enemy = hitEntity as ak_Enemy;
      	
      	bool canKill = enemy.CanKill(arrow, _hitCollider);
		bool isNormalEnemy = enemy.SpawnItemConfig.entity_type.Equals("Enemy");
 
      	string winTrigger = waveManager.GetCurrentWave().win_trigger;
		// When the wave's win trigger contains head_shoot_kill, a non-head hit on a live enemy
		// never qualifies.
		if(winTrigger.Contains("head_shoot_kill"))
		{
			if(!enemy.IsHeadShoot(_hitCollider))
				return false;
		}
		
		// An explosive shot qualifies if its blast from the predicted point kills every alive
		// enemy; other arrows need a kill on an enemy that IsLastShot accepts.
		if(this.arrowScript.type == ArrowType.ExplosiveShot)
		{
			if((this.arrowScript as ak_ArrowExplosive).CanKillAllAliveEnemies(enemy, this.LastShootHitPoint))
				return true;
		}
		else
		{
	        if (enemy.CanKill(arrow, _hitCollider) && waveManager.IsLastShot(enemy))
	  			return true;
		}
  	}
  	else
  	if(this.arrowScript.type == ArrowType.ExplosiveShot)
  	{
  		// A dead enemy or any other entity still qualifies for an explosive shot whose blast alone
  		// would kill all alive enemies.
  		if((this.arrowScript as ak_ArrowExplosive).CanKillAllAliveEnemies(null, this.LastShootHitPoint))
  			return true;
  	}
  	
  	return false;
  }
  
  
  /// <summary>
  /// override method for calculating arrow's trajectory
  /// at last shoot, will apply realtime delta time
  /// </summary>
  protected override void flying()
  {
  	// ====================== time scale update ========================
    float delta = Time.deltaTime;
    // During the effect the arrow runs on RealTime.deltaTime times slowMotionRatio: with ratio
    // 0.15 a 1/60 s frame advances 0.0025 s of flight.
    if (this.lastShootEffectPlaying)
    {
      delta = RealTime.deltaTime;
      delta *= this.slowMotionRatio;
    }
    else if(SingletonScript<ak_InGameManager>.Instance.GetCurrentShootStrategy().IgnoreTimeScale)
    {
      delta = RealTime.deltaTime;
    }
	// =================================================================

    this.elapsedTime += delta;
    // Vertical speed is recomputed from the start speed and total elapsed time rather than
    // accumulated: start 10, elapsed 0.5 gives 10 − 4.9 = 5.1; x and z are left as they are.
    this.velocity.y = this.verticalStartSpeed + ak_PhysicalArrow.Gravity * this.elapsedTime;

    this.transform.LookAt(this.transform.position + this.velocity);
    this.nextPos += this.velocity * delta;

    // raycast
    this.distance = (this.nextPos - this.currentPos).magnitude;

    if (!this.lastShootEffectPlaying && this.distance > 0f)
    {
      // Rays ignore the Arrow layer, and Penetration arrows also pass through Shield; while the
      // effect plays no ray is cast and the hit comes from the predicted point instead.
      int layerMask = ~(1 << LayerMask.NameToLayer("Arrow"));
      if(this.arrowScript.type == ArrowType.Penetration)
    	  layerMask &= ~(1 << LayerMask.NameToLayer("Shield"));
      
      if(Physics.Raycast(this.currentPos, this.velocity, out this.hit, this.distance, layerMask))
      {
        this.isHit = true;
        this.nextPos = this.hit.point;

        // set collider's impact
        if (this.arrowScript != null)
        {
          this.arrowScript.TriggerEnter(this.hit.collider);
        }

        this.onRaycastHit(this.hit.collider);
      }
    }
    
    // slowmotion event handler
    // make the checking precisely 
    float sqrDist;
    
    
    // sqrDistanceToHitpoint starts at float.MaxValue, so the first frame always records; the first
    // frame the distance grows means the arrow passed the predicted point, so it is snapped back
    // there, the hit is registered and timeScale returns to 1.
    if (this.lastShootEffectPlaying||(SingletonScript<ak_ArrowFactory>.Instance.AlwaysPlayLastShootEffect() && this.hitCollider != null))
    {
    	sqrDist = (this.nextPos - this.LastShootHitPoint).sqrMagnitude;
    	
    	if(sqrDist <= this.sqrDistanceToHitpoint)
    	{
    		this.sqrDistanceToHitpoint = sqrDist;
    	}
    	else
    	{
    		this.isHit = true;
    		this.nextPos = this.LastShootHitPoint;
    		
    		this.transform.position = this.nextPos;
    		
    		// set collider's impact
    	        if (this.arrowScript != null)
        	{
        		this.ArrowSlowMotionPlayed = true;
		          this.arrowScript.TriggerEnter(this.hit.collider);
    		  Time.timeScale = 1.0f;
    		  SingletonScript<ak_PlayingUIManager>.Instance.ActiveHpBars();
        	}
    	}
    }

    this.currentPos = this.transform.position;
    this.transform.position = this.nextPos;

    // Any hit ends the flight: the arrow is deactivated, both effect flags are cleared and the
    // reticle returns.
    if (this.isHit)
    {
      this.ActiveArrow(false);
      this.lastShootEffectPlaying = false;
      SingletonScript<ak_ArrowFactory>.Instance.LastShootEffectPlaying = false;
      SingletonScript<ak_PlayingUIManager>.Instance.Reticle.SetActive(true);
    }
  }

  /// <summary>
  /// playing effect while arrow going through trajectory
  /// </summary>
  /// <returns>Couroutine Waiting for playing effect</returns>
  IEnumerator lastShootFly()
  {
    // Walks the arrow along LastShootPoints one frame per substep, then registers the hit on
    // hitCollider; fewer than two points give no segment to walk.
    if (this.LastShootPoints.Count < 2) yield break;

    Vector3 start;
    Vector3 end;
    Vector3 currentEndPos;

    const int quality = 8;
    float dist;
    float distPerPhase;
    float distElapsed = 0.0f;

    int count = this.LastShootPoints.Count;
    currentEndPos = Vector3.zero;
    dist = (LastShootPoints[1] - LastShootPoints[0]).magnitude;
    // Substep length is an eighth of the first segment and stays fixed: with a first segment of
    // 0.8 it is 0.1, and a later segment of 0.35 gets positions 0, 0.1 and 0.2 before snapping to
    // its end.
    distPerPhase = dist / (float)quality;

    for (int i = 0; i < count - 1; i++)
    {
      start = this.LastShootPoints[i];
      end = this.LastShootPoints[i + 1];
      currentEndPos = end - start;
      dist = currentEndPos.magnitude;

      this.transform.LookAt(this.transform.position + currentEndPos);
      
      for (int j = 0; j < quality; j++)
      {
        if (dist < distPerPhase) break;
        
        this.transform.position = start + currentEndPos.normalized * (float)j * distPerPhase;
        dist -= distPerPhase;
        
        distElapsed += Time.deltaTime;
        yield return null;
      }

      this.transform.position = end;
    }
      
      if(this.arrowScript != null)
      {
      	this.arrowScript.TriggerEnter(this.hitCollider);
      }
      
      yield return null;
  }
  
  public void StartHitResultCalc()
  {
  	this.StartCoroutine("preCalcHitResult");
  }
  
  IEnumerator preCalcHitResult()
  {
    // init path algorithm
    int eachPathCount = 400;

    bool foundHit = false;

    Vector3 hitPoint = Vector3.zero;
    
    // we need save current position too
    float simulatedTime = 0.0f;

    Vector3 currentVelocity         = new Vector3(this.velocity.x, this.velocity.y, this.velocity.z);
    Vector3 currentPosition         = this.transform.position;
    Vector3 currentPosition_current = this.transform.position;
    
    // we skip one frame to check last shoot effect
    Vector3 currentPosition_old     = this.transform.position;

    float deltaTime = Time.fixedDeltaTime;

    this.LastShootPoints.Clear();
    int layerMask = ~(1 << LayerMask.NameToLayer("Arrow"));
    if(this.arrowScript.type == ArrowType.Penetration)
    	layerMask &= ~(1 << LayerMask.NameToLayer("Shield"));
    
    // Simulates at most 400 fixed-delta steps on a copy of the velocity; with a fixed delta of
    // 0.02 that covers 8 seconds of flight.
    while (eachPathCount != 0)
    {
      // calculating alg.
      simulatedTime += deltaTime;
      
      currentVelocity.y = this.verticalStartSpeed + ak_PhysicalArrow.Gravity * simulatedTime;

      currentPosition_current += currentVelocity * deltaTime;

      this.distance = (currentPosition_current - currentPosition_old).magnitude;
      
      // Each ray starts at the position two steps back (one on the first step), reaches as far as
      // the new position and points along the current velocity, so consecutive rays overlap.
      if (this.distance > 0f
          && Physics.Raycast(
          currentPosition_old
          , currentVelocity
          , out this.hit
          , this.distance
          , layerMask)
        )
      {
      	
      	foundHit = true;
      	currentPosition_current = this.hit.point;
      	
      }
      
      currentPosition_old = currentPosition;
      currentPosition = currentPosition_current;
      
      // Points are added one step behind; on a hit the hit point is appended and the loop stops at
      // that first hit.
      this.LastShootPoints.Add(currentPosition_old);
      
      if(foundHit)
      {
    	this.LastShootPoints.Add(currentPosition_current);

    	this.hitCollider = hit.collider;
        this.LastShootHitPoint = hit.point;
      	break;
      }

      eachPathCount--;
    }
    
    // Without a hit in 400 steps, hitCollider and LastShootHitPoint keep their earlier values and
    // FlyTime is the full simulated span.
    this.FlyTime = simulatedTime;

    yield return null;
  }
}
