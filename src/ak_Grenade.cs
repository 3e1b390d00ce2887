/*
 * Throws a projectile in an arc at the object tagged Player and damages it on impact. Start fixes
 * the flight: the horizontal speed is constant, and the starting vertical speed is chosen so the
 * arc's peak falls halfway along the straight-line distance. Update then moves it by both
 * components each frame. On contact it spawns the effect and deals either direct or splash damage.
 */
using UnityEngine;

/// <summary>
/// 武器 -- 断浪刃 投掷物类
/// </summary>
public class ak_Grenade : MonoBehaviour {
    public const float g = 9.8f; //重力值(默认为9.8f)

    public float ExplosionRadius = 3f; //爆炸半径
    public GameObject ExplosionEffectObj; //爆炸效果预设
    public float speed = 10f; //初始水平速度 (固定值)
    private float damage;
    private float explosionDamage;
    private GameObject player;
    private GameObject target; //投掷的目标位置
    /// <summary>
    /// Set once in Start and then reduced by gravity over the flight.
    /// </summary>
    private float verticalSpeed; //垂直速度
    private float time;

    private void Start() {
        player = GameObject.FindGameObjectWithTag("Player");
        target = player; //player永远是目标
        float length = Vector3.Distance(transform.position, target.transform.position); //计算与目标之间的距离
        // Example: 20 units at speed 10 gives 2 s in the air, 1 s up and 1 s down, so
        // verticalSpeed is 9.8.
        float hopTime = length/speed; //计算耗费的时间

        float rise_Time; //计算需要上升的时间
        float down_Time; //计算需要下降的时间
        rise_Time = down_Time = hopTime/2;

        verticalSpeed = g*rise_Time; //计算垂直方向的速度
        // Faces the target so transform.forward points at it for the horizontal step.
        transform.LookAt(target.transform.position); //转向目标方向进行投掷物体
    }

    private void Update() {
        // Motion stops once the grenade drops below the target's height.
        if (target == null || transform.position.y < target.transform.position.y) {
            return;
        }

        time += Time.deltaTime;
        float verticalV = verticalSpeed - g*time; //每一帧的垂直速度 v = v0 - gt
        transform.Translate(transform.forward*speed*Time.deltaTime,
                            Space.World); //处理水平方向的投掷(沿着z轴，所以要转向目标)   方向向量*速度*时间 = 距离
        transform.Translate(transform.up*verticalV*Time.deltaTime, Space.World); //处理垂直方向的投掷(沿着y轴)
    }

    private void OnTriggerEnter(Collider other) {
        Instantiate(ExplosionEffectObj, transform.position, Quaternion.identity);
        // A direct hit on the player deals the full damage and skips the splash.
        if (other.CompareTag("Player")) {
            player.GetComponent<ak_Player>().TakeDamage(damage, DamageType.Normal);
            Destroy(gameObject);
            return;
        }
        explosion(transform); //播放爆炸产生的效果
        Destroy(gameObject);
    }

    public void SetDamage(float damage) {
        this.damage = damage;
        // Splash damage is 80% of the direct damage, e.g. 10 gives 8. SetDamage needs to be called
        // before a hit, or both stay 0.
        explosionDamage = 0.8f*damage;
    }

    //爆炸后对范围内的单位造成伤害
    private void explosion(Transform center) {
        // Comparing squared distances avoids a square root.
        float explosionRangeSquare = ExplosionRadius*ExplosionRadius; //求出爆炸的范围的平方
        if (Vector3.SqrMagnitude(player.transform.position - center.position) <= explosionRangeSquare) {
            player.GetComponent<ak_Player>().TakeDamage(explosionDamage, DamageType.Normal);
        }
    }
}
