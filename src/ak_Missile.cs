/*
 * Pooled explosive projectile. A trigger contact or the base class's raycast hit goes through one
 * handler. That handler damages either the player it hit, or the entity it hit plus enemies around
 * it. It then plays the sound and hit effect, resets the particles and returns the object to the
 * pool.
 */
using UnityEngine;
using System.Collections.Generic;
using jalriNor.Unity;

public class ak_Missile : ak_BallisticObject {
	
	public float DamagePerHit = 25.0f;
	public float ExplosionRadius = 3f;					//爆炸半径
	public float ExplosionDamage = 10f;					//爆炸伤害

	ParticleSystem particle;
	/// <summary>
	/// Makes the handler run once per activation; OnEnable clears it when the pooled object is
	/// reused.
	/// </summary>
	bool hitFlag = false;

	protected override void Awake () {
		particle = GetComponentInChildren<ParticleSystem>();
	}

	void OnEnable () {
		hitFlag = false;
	}

	protected override void onRaycastHit (Collider other){
		OnTriggerEnter(other);
	}
	
	//检测碰撞
	public void OnTriggerEnter(Collider other) {
		if (hitFlag) {
			return;
		}
		hitFlag = true;
		ak_PlayerCollider playerCollider = other.gameObject.GetComponent<ak_PlayerCollider>();
		if (playerCollider != null) {
			ak_Player player = playerCollider.Player;
			if (player != null) {
				player.TakeDamage(DamagePerHit, DamageType.Normal);
				// A player hit also turns on the camera shake.
				player.GetComponent<ak_Player>().mainCamera.GetComponent<ak_CameraShakeEffect>().enabled = true;
			}
		} else {
			ak_BaseGameEntity realEntity = ak_BaseGameEntity.GetRealEntity(other.gameObject);
			if (realEntity != null && realEntity.IsActive) {
				realEntity.TakeDamage(DamagePerHit, DamageType.Normal);
			}
			// Only non-player hits explode.
			Explosion(other.transform);
		}
		SingletonScript<SoundManager>.Instance.PlayEffect("arrow_explode_a");
		SingletonScript<ak_ArrowFactory>.Instance.NewHitEffect(ArrowType.ExplosiveShot, transform.position, Quaternion.identity);
		// Reset runs before the object is stored, so it leaves the pool clean.
		Reset();
		ak_ObjectPool.GetInstance().Store(gameObject);
	}

	//爆炸后对范围内的单位造成伤害(以自身为中心)
	private void Explosion(Transform center) {
		// Hits every unit that GetFriendsInRange returns within ExplosionRadius of the missile's
		// own position.
		List<ak_Enemy> lstEnemies = SingletonScript<ak_InGameManager>.Instance.GetFriendsInRange(transform.position, ExplosionRadius);
		for (int i = 0; i < lstEnemies.Count; i++) {
			ak_Enemy enemy = lstEnemies[i];
			enemy.TakeDamage(ExplosionDamage, DamageType.Explosive);
		}
	}

	public void Reset() {
		particle.Clear();
		particle.Stop();
		particle.time = 0;
		reset();
	}
}
