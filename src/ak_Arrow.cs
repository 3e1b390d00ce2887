/*
 * Base behaviour for a fired arrow. Each frame Update runs the overridable UpdateArrow hook. The
 * first trigger contact looks up the real entity behind the collider and reacts to environment,
 * destructible or enemy types. After any hit, the arrow disables its collider, becomes a child of
 * what it struck, hides its child arrow camera and re-enables the main cameras. The CalcDamage
 * overloads turn damagePerHit into the damage dealt.
 */
using UnityEngine;
using jalriNor.Unity;
using jalriNor.Excel;

public class ak_Arrow : MonoBehaviour {

	public ArrowType type;

	public GameObject ArrowModel;
    public int Level;          // 箭矢等级
	public float damagePerHit = 1.0f;
	public float HeadShotScale = 2f;
    public float ArmouredDamageRate = 1.0f;
    protected GameObject target;
    /// <summary>
    /// Set on the first trigger contact so that later contacts are ignored; Init clears it.
    /// </summary>
    protected bool hitFlag;      // 是否击中

	protected virtual void Awake()
	{
	}

	private void Update () 
	{	
		UpdateArrow();
	}
    public virtual void Init()
    {
        hitFlag = false;
    }
	public virtual void UpdateArrow()
	{

	}

    public void SetTarget(GameObject t)
    {
        target = t;
    }

    public void AddForce(Vector3 force)
    {
        GetComponent<ak_PhysicalArrow>().AddForce(force);
    }

    public void TriggerEnter(Collider other)
    {
        OnTriggerEnter(other);
    }

	protected virtual void OnTriggerEnter(Collider other)
	{
        if (hitFlag)
            return;
        // This is set before any handling, so a second collider entered in the same frame or a
        // later one returns at once.
        hitFlag = true;
        //将碰撞体转换为真正的实体类型
        ak_BaseGameEntity entity = ak_BaseGameEntity.GetRealEntity(other.gameObject);
        
        //启动碰撞器的碰撞响应
        if (entity is ak_Environment)
        {
            ((ak_Environment)entity).TriggerEnter(collider);
            SoundManager.Instance.PlayEffect("arrow_hitStone", false);
        }
        //如果碰撞体的类型为可破坏建筑，则调用OnHit方法。
        if (entity is IDestructible)
        {
            IDestructible destructible = (IDestructible)entity;
            //对建筑物造成伤害
            destructible.OnHit(this, false);
            Destroy(gameObject);
        }
		//命中的物体是否是敌人
		if(entity != null&&entity is ak_Enemy)
		{
			ak_Enemy enemy = (ak_Enemy)entity;
            ak_PhysicalArrow physicalArrow = gameObject.GetComponent<ak_PhysicalArrow>();
            var needPlaySlowMotion = physicalArrow.ShouldPlaySlowMotion(this, other);
            // Slow motion runs only when the physical arrow asks for it and has not already played
            // it. The time scale drops to 0.2, and a delayed callback restores it to 1 after 0.5.
            if (needPlaySlowMotion && !physicalArrow.ArrowSlowMotionPlayed)
            {
                System.Action<Handler.Message> onFinished = (message) => 
                {
                    Time.timeScale = 1f;
                };
                Time.timeScale = 0.2f;
                Handler.Instance.HandleDelay(onFinished, 0.5f, true);
            }
            enemy.OnHit(this, enemy.IsHeadShoot(other), DamageType.Normal);

			ak_Player ap = GameObject.FindGameObjectWithTag("Player").GetComponent<ak_Player>();
			ap.EffectCamera.PlayHitEffect(enemy.IsHeadShoot(other));
			
            Destroy(gameObject);
            SoundManager.Instance.PlayEffect("arrow_hitHuman", false);
		}
        // This is disabled after every branch, so the attached arrow stops raising trigger events.
        gameObject.GetComponent<Collider>().enabled = false;
        
        //让箭矢附着在碰撞体上
        //默认附着当前的碰撞体
        if (entity is ak_Environment)
        {
            ak_Environment environment = (ak_Environment)entity;
            // Environment hits attach to the environment's RootTrans when it is set, otherwise to
            // the struck collider's transform.
            var root = environment.RootTrans;
            if (root == null)
                root = other.transform;
            transform.parent = root;
        }
        else
        {
            transform.parent = other.transform;
        }

        // 隐藏镜头
        ak_ArrowCamera cam = GetComponentInChildren<ak_ArrowCamera>();
        if (cam != null)
        {
            cam.gameObject.active = false;
        }
        ak_CameraManager.Instance.EnableMainCameras(true);
        // 如果已经击空，放完击中特效就进入结算界面
        if (ak_InGameManager.Instance.playingState == ak_PlayingStateEnum.LastShootEffecting)
            ak_InGameManager.Instance.SetPlaying();
	}

    // 命中敌人逻辑
    public virtual void OnHit(ak_Enemy enemy)
	{
		
	}
    // 伤害计算
    public virtual float CalcDamage(ak_Enemy enemy, bool criticalHit)
    {
        if (enemy == null)
            return 0f;

        float dmg = damagePerHit;
        if(criticalHit)
        {
            // A headshot skips the armour rate. With damagePerHit 1 and HeadShotScale 2, a
            // headshot gives 2 even on an armoured enemy, while a body hit with ArmouredDamageRate
            // 0.5 gives 0.5.
            dmg *= HeadShotScale;
        }
        else if(enemy.IsArmoured())
        {
            dmg *= ArmouredDamageRate;
        }
        return dmg;
    }
    public virtual float CalcDamage(IDestructible destructible, bool criticalHit = false)
    {
        if(destructible == null)
            return 0f;

        // Destructibles take the unscaled damagePerHit, and criticalHit has no effect.
        float dmg = damagePerHit;
        return dmg;
    }
}
