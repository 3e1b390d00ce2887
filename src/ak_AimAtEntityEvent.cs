/*
 * Event naming the entity being aimed at and the collider that the aim hit.
 */
using UnityEngine;

public class ak_AimAtEntityEvent : ak_Event
{
	public ak_BaseGameEntity entity;
    public Collider hitCollider;

	public ak_AimAtEntityEvent(ak_BaseGameEntity entity,Collider _collider)
	{
		this.entity = entity;
        hitCollider = _collider;
	}
}
