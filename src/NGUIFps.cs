/*
 * Caches the UILabel from its own GameObject in Start, replacing any label assigned in the
 * Inspector.
 */
using UnityEngine;

public class NGUIFps : MonoBehaviour {

	public UILabel uiLabel;

	public float updateInterval = 0.5f; 

	private float accum = 0f; 
	private int frames = 0; 
	private float timeleft = 0f; 
	
	// Use this for initialization
	void Start () {
		uiLabel = GetComponent(typeof(UILabel)) as UILabel;
	}
	
	void Update () {
	}
}
