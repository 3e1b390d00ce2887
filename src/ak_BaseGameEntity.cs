/*
 * Base for game entities, each of which must report death, take damage and export its events and
 * reserved data as JSON strings; GetRealEntity maps a hit collider object to the entity that owns
 * it.
 */
using LitJson;
using UnityEngine;
using jalriNor.Excel;

public abstract class ak_BaseGameEntity : MonoBehaviour {

	public SpawnItemConfig SpawnItemConfig; // 属性与physics一样，都是在生成enemy的时候进行配置
	
	[HideInInspector]
	public bool IsActive;
	
	public abstract void TakeDamage(float amount, DamageType damageType = DamageType.Normal);
	public string ParentEntityId = string.Empty;

	protected virtual void Awake() {
		IsActive = true;
	}

	/// <summary>
	/// Enemy的collider对象是物理开火对象，ColliderObject，BaseGameEntity是动态规则对象，必须以BaseGameEntity为referer
	/// </summary>
	public static ak_BaseGameEntity GetRealEntity(GameObject obj) {
		ak_BaseGameEntity entity = obj.GetComponent<ak_BaseGameEntity>();
		ak_ColliderObject co = obj.GetComponent<ak_ColliderObject>();
		// Falls back to the ak_ColliderObject's parent only when the object has no entity itself;
		// null comes back when neither holds one.
		if (entity == null && co != null && co.parent != null) {
			entity = co.parent.GetComponent<ak_BaseGameEntity>();
		}
		return entity;
	}
	
	public abstract bool IsDead();
	
	public abstract string MakeEventsJson();
	
	public abstract string MakeReservedField();
}
