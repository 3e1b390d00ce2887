/*
 * Empty base class; the event classes here all derive from it.
 */
using UnityEngine;
using jalriNor.Unity;
using jalriNor.Legion.Events;

public class ak_Event {

	public ak_Event ()
	{
		
	}
}
