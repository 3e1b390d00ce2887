/*
 * Handles an enemy arrow's trigger contact: hitting the player's collider deals damagePerHit and
 * destroys the arrow, and an explosive arrow also shakes the player's camera and spawns a hit
 * effect.
 */
using UnityEngine;

public class ak_EnemyArrow : ak_Arrow {
	protected override void OnTriggerEnter (Collider other)
	{
	    var pc = other.gameObject.GetComponent<ak_PlayerCollider>();
	    if (pc != null)
	    {
	        var player = pc.Player;
            if(null != player){
                player.TakeDamage(damagePerHit, DamageType.Normal);
            }
            Destroy(this.gameObject);
	    }

        // This runs even after the Destroy above, because Unity removes the object only at frame
        // end.
        switch (this.type)
        {
            case ArrowType.ExplosiveShot:
                var playerGame = GameObject.FindGameObjectWithTag("Player");

                playerGame.GetComponent<ak_Player>().mainCamera.GetComponent<ak_CameraShakeEffect>().enabled = true;
                jalriNor.Unity.SingletonScript<ak_ArrowFactory>.Instance.NewHitEffect(this.type, transform.position, Quaternion.identity);
                break;
        }
	}
}
