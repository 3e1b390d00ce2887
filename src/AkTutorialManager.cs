/*
 * Runs the in-game tutorial overlay: it keeps one reusable instance per tutorial type, starts a
 * single tutorial or a linked chain, and owns the shared overlay objects (mask, arrows, drag hint,
 * dialog) that each tutorial step turns on and off. Tutorials call Show first, which raises the
 * mask and hides every guide, and then call the specific Show methods they need; a guide shown
 * before Show would be hidden again. Hide deactivates the whole panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using jalriNor.Unity;
public class AkTutorialManager:SingletonScript<AkTutorialManager>
{
	public ITutorial CurrentTutorial;
	/// <summary>
	/// Filled by GetOrNew; instances are reused, so their fields keep their values between runs
	/// unless onStart resets them.
	/// </summary>
	public List<ITutorial> allTutorials = new List<ITutorial> () ;
	#region prefabs
	public Transform panel ;
	public GameObject mask ;
	public GameObject guideArrow ;
	public GameObject guideDrag ;
	public GameObject guideDialog; 
	public GameObject indicatorArrow ; //指向对象的指示箭头
	#endregion
	private bool continuous;
	public override void Awake ()
	{
		base.Awake () ;
		Hide () ;
	}
	
	void Start () {
	
	}
	/// <summary>
	/// Returns the cached instance of T, or creates one through its parameterless constructor and
	/// caches it. The loop never breaks, so with several T entries the last one is returned.
	/// </summary>
	public T GetOrNew<T>()where T: ITutorial
	{
		T tutorial = default(T);
		for(int i = 0 ; i  < allTutorials.Count; ++i)
		{
			ITutorial tut = allTutorials[i] ;
			if(tut is T)
			{
				tutorial = (T)tut;
			}
		}
		if(tutorial == null)
		{
			tutorial = (T)Activator.CreateInstance (typeof(T)) ;
			allTutorials.Add (tutorial);
		}
		return tutorial ;

	}
	/// <summary>
	/// StartTutorial relies on this to allow only one tutorial at a time; this class never assigns
	/// CurrentTutorial itself.
	/// </summary>
	public virtual bool IsRunning()
	{
		if(CurrentTutorial == null)
			return false ;
		if(CurrentTutorial.Done)
			return false ;
		return true ;
	}
	public void StartTutorial<T>(Action callback = null)where T:AkTutorial
	{
		// On devices below mid system level no tutorial starts and the callback is dropped.
		if (!SysInfoManager.IsSysLevelHighOrMid) 
			return ;

		if(IsRunning())
			return ;
		
		T tutorial = GetOrNew<T> ();
		tutorial.callback = callback ;
		ITutorial[] tutorials = new ITutorial[]{tutorial};
		StartTutorials (tutorials) ;
	}
	
	/// <summary>
	/// Links each tutorial's NextTutorial to the following element, e.g. [A, B, C] links A to B and
	/// B to C, then starts only the first. Subclasses whose NextTutorial getter returns a fixed
	/// type ignore these links.
	/// </summary>
	public void StartTutorials (params ITutorial[] tutorials)
	{
		for (int i = 0; i < tutorials.Length; ++i) {
			ITutorial tut = tutorials [i];
			if (i < tutorials.Length - 1) {
				tut.NextTutorial = tutorials [i + 1];
			}
		}
		if (tutorials != null && tutorials.Length > 0) {
			tutorials [0].TutorialStart ();
		}
	}
	#region show
	public void Show()
	{
		panel.gameObject.SetActiveRecursively(true);
		ShowMask () ;
		HideGuideArrow () ;
		HideGuideDrag () ;
		HideGuideDialog () ;
		HideIndecatorArrow () ;

	}
	
	public void ShowGuideArrow(GameObject go , ArrowDirection direction = ArrowDirection.TopLeft)
	{
		guideArrow.SetActiveRecursively(true);

		// The sprite stays disabled until a 0.02 delay passes, so it appears only after the tween
		// reset and anchor change below.
		guideArrow.GetComponentInChildren<UISprite> ().enabled = false;
		SingletonScript<Handler>.Instance.HandleDelay ((message)=> {
			guideArrow.GetComponentInChildren<UISprite> ().enabled = true;
		}, 0.02f);
		
		TweenScale tw = guideArrow.GetComponentInChildren<TweenScale>() ;
		tw.ResetToBeginning () ;
		tw.enabled = true ;


		guideArrow.GetComponent<UIAnchor>().container = go ;
		guideArrow.GetComponent<UIAnchor>().relativeOffset = Vector2.zero ;

	}
	
	public void ShowIndicatorArrow(GameObject go , ArrowDirection direction = ArrowDirection.TopLeft)
	{
		indicatorArrow.SetActiveRecursively (true) ;
		indicatorArrow.GetComponentInChildren<UISprite> ().enabled = false;
		SingletonScript<Handler>.Instance.HandleDelay ((message)=> {
			indicatorArrow.GetComponentInChildren<UISprite> ().enabled = true;
		}, 0.02f);
		
		int degrees = (int)direction ;
		
		Transform arrowTransform = indicatorArrow.transform ;
		Vector3 angles = arrowTransform.localEulerAngles ;
		angles.z = degrees ;
		arrowTransform.localEulerAngles = angles ;
		indicatorArrow.GetComponent<UIAnchor> ().relativeOffset = Vector2.zero ;
		
		// The direction's integer value is the z rotation in degrees and, negated and turned into
		// radians, sets the tween target, e.g. 90 gives -π/2 and a target of 0.5 times (sin, cos),
		// which is (-0.5, 0).
		float radian = degrees * -0.017453292f ;
		indicatorArrow.GetComponentInChildren<TweenAnchor> ().to = 0.5f *new Vector2 ( Mathf.Sin(radian),Mathf.Cos(radian)) ;
		indicatorArrow.GetComponentInChildren<TweenAnchor>().enabled = true ;
		
		indicatorArrow.GetComponent<UIFollowTarget> ().gameCamera = ak_InGameManager.Instance.GetMainCamera () ;
		indicatorArrow.GetComponent<UIFollowTarget> ().target =  go.transform;
		indicatorArrow.GetComponent<UIFollowTarget> ().enabled = true ;
		
	}
	public void ShowGuideDrag()
	{
		guideDrag.SetActiveRecursively (true) ;
		guideDrag.GetComponentInChildren<TweenAnchor>().ResetToBeginning () ;
		guideDrag.GetComponentInChildren<TweenAnchor>().enabled = true ;
	}
	public void ShowDialog(string text , Vector2 pos , Vector2 size)
	{
		guideDialog.gameObject.SetActiveRecursively (true) ;
		guideDialog.GetComponentInChildren<UISprite> ().enabled = false;
		SingletonScript<Handler>.Instance.HandleDelay ((message)=> {
			guideDialog.GetComponentInChildren<UISprite> ().enabled = true;
		}, 0.02f);

		guideDialog.GetComponent<UIAnchor>().relativeOffset = pos ;
		guideDialog.transform.Find("bg").GetComponent<UIStretch>().relativeSize = size ;
		UILabel lb = guideDialog.GetComponentInChildren<UILabel>();
		lb.text = text ;
		// The label is twice the given size, e.g. (200, 26) gives a 400 by 52 label.
		lb.width = 2 * (int)size.x;
		lb.height = 2* (int)size.y;
	}

	public void ShowMask()
	{
		mask.SetActiveRecursively(true) ;
		Color color = mask.GetComponent<UISprite>().color ;
		// Alpha is set back to 0.7 on every call, replacing HideMaskStillBlock's near-transparent
		// value.
		color.a = 0.7f ;
		mask.GetComponent<UISprite>().color = color;
	}
	public void Hide()
	{
		if(panel == null)
			return ;
		panel.gameObject.SetActiveRecursively(false) ;
	}

	public void HideMask()
	{
		mask.SetActiveRecursively(false) ;
	}

	public void HideMaskStillBlock()
	{
		Color color = mask.GetComponent<UISprite>().color ;
		// Unlike HideMask, this leaves the mask object active and only lowers its alpha to 0.008.
		color.a = 0.008f ;
		mask.GetComponent<UISprite>().color = color;
	}

	public void HideGuideArrow()
	{
		guideArrow.SetActiveRecursively(false) ;
	}
	public void HideIndecatorArrow()
	{
		indicatorArrow.SetActiveRecursively(false) ;
		indicatorArrow.GetComponent<UIFollowTarget>().enabled = false;
	}
	public void HideGuideDrag()
	{
		guideDrag.SetActiveRecursively(false) ;
	}
	public void HideGuideDialog()
	{
		guideDialog.SetActiveRecursively(false) ;

	}
	#endregion
}
