/*
 * Reticle that shows a circle while drawing and slides it from the origin up to y 49 over 0.7
 * seconds of scaled time. When drawing stops, the circle is hidden and put back at the start.
 */
using UnityEngine;

public class ak_CrysisReticle : ak_UIReticle
{
	private float currentLerpTime;
	private Vector3 startPos = new Vector3(0, 0, 0);
	private Vector3 endPos = new Vector3(0, 49, 0);
	public GameObject Circle;
	private Vector3 startingScale = new Vector3(1, 1, 1);
	private float lerpTime = 0.7f;
	
	protected override void init()
	{
		base.init();
		currentLerpTime = 0;
		Circle.SetActiveRecursively( false);
	}
	
	public override void SetActive(bool active)
	{
		base.SetActive(active);
		gameObject.SetActiveRecursively(active);
		Circle.SetActiveRecursively( false);
	}
	
	public override void EnterDraw ()
	{
		Circle.SetActiveRecursively( true);
	}
	
	
	public override void Drawing (float percent)
	{
		// The fraction is taken before time is added, so the first frame stays at startPos.
		// Vector3.Lerp clamps the fraction: at 0.35 s the circle is at y 24.5, and from 0.7 s on
		// it rests at y 49.
		float delta = currentLerpTime * 1.0f / lerpTime;
		currentLerpTime += Time.deltaTime;
		Circle.transform.localPosition = Vector3.Lerp(startPos, endPos, delta);
	}
	
	public override void ExitDraw()
	{
		Circle.SetActiveRecursively( false);
		currentLerpTime = 0;
		Circle.transform.localPosition = startPos;
		
	}
	

}
