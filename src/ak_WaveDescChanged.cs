/*
 * Event carrying the new wave description text.
 */
using UnityEngine;

public class ak_WaveDescChanged : ak_Event
{
    public ak_WaveDescChanged(string text)
	{
		this.text = text;
	}
	
	public string text {get;set;}


}
