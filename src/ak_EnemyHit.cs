/*
 * Event type with no fields; its type alone is the message.
 */
using UnityEngine;

public class ak_EnemyHit : ak_Event {

	public ak_EnemyHit ()
	{
		
	}
}
