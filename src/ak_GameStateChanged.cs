/*
 * Event carrying a text string for a game state change.
 */
using UnityEngine;

public class ak_GameStateChanged :ak_Event {

	public ak_GameStateChanged (string text)
	{
		this.text = text;
	}

	public string text {get;set;}
}
