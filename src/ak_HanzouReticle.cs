/*
 * Reticle whose circle shrinks from scale 1 to 0.01 over 0.7 seconds while drawing. A red child
 * sprite shows when aim events report a headshot on an enemy. The reticle subscribes to
 * ak_AimAtEntityEvent in init and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class ak_HanzouReticle : ak_UIReticle
{
	public GameObject Circle;
	private UISprite redSp;
	
	private float maxCircleScale = 1.0f;
	private float minCircleScale = 0.01f;
	
	private float currentLerpTime;
    [HideInInspector]
    public bool IgnoreTimeScale = true;
	
	private Vector3 startingScale = new Vector3(1.0f, 1.0f, 1.0f);
	private float lerpTime = 0.7f;

    void OnDestroy()
    {
        ak_EventManager.Instance.Unregister<ak_AimAtEntityEvent>(onAimAtEnemy);
    }

	protected override void init()
	{
		base.init();
		currentLerpTime = 0;
		Circle.SetActiveRecursively( false);
        // init needs a child named red that carries a UISprite, and that sprite starts hidden.
        redSp = transform.FindChild("red").GetComponent<UISprite>();
        redSp.enabled = false;
        ak_EventManager.Instance.Register<ak_AimAtEntityEvent>(onAimAtEnemy);
	}
	
	public override void SetActive(bool active)
	{
        // While the last-shot effect plays, requests to show the reticle are dropped, but hiding
        // still goes through.
        if (ak_ArrowFactory.Instance.LastShootEffectPlaying)
        {
            if (active)
                return;
        }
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
		float delta = currentLerpTime * 1.0f / lerpTime;
		// With IgnoreTimeScale set, NGUI's RealTime keeps the shrink running at real speed
		// whatever Time.timeScale is.
		currentLerpTime += (IgnoreTimeScale ? RealTime.deltaTime : Time.deltaTime);
		// Mathf.Lerp clamps delta, so at 0.35 s the scale is about 0.505, and from 0.7 s on it
		// stays at 0.01.
		Circle.transform.localScale = (Mathf.Lerp(maxCircleScale, minCircleScale, delta))*startingScale;
	} 
	
	public override void ExitDraw()
	{
		Circle.SetActiveRecursively( false);
		currentLerpTime = 0;
		Circle.transform.localScale = startingScale;
	}

    void onAimAtEnemy(ak_AimAtEntityEvent _event)
    {
        // A null event clears the red mark. An entity that is not an enemy leaves the mark as it
        // was.
        if (_event == null)
        {
            redSp.enabled = false;
            return;
        }

        if (_event.entity is ak_Enemy)
        {
            ak_Enemy _enemy = (ak_Enemy)_event.entity;
            bool _headshoot = _enemy.IsHeadShoot(_event.hitCollider);
            redSp.enabled = _headshoot;
        }
    }
}
