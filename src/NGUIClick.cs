/*
 * Routes NGUI click and press events on this GameObject. A click runs DoAction and then raises
 * onClick with the stored obj. A press goes to UIActionHandler. The static sIsEnable switches both
 * off globally.
 */
using UnityEngine;
using jalriNor.UI;
using jalriNor.Unity;

public class NGUIClick : UIEvent
{
	public delegate void OnClick(GameObject go, object obj);
	public event OnClick onClick;

	public object obj;

	public static bool sIsEnable = true;//可以配置总的控制，如防止作弊时使用
	public static float sLastTime;

	void Awake()
	{
		UIEventListener.Get(gameObject).onClick += ButtonClick;
		UIEventListener.Get(gameObject).onPress += ButtonPressed;
	}
	
	void ButtonClick(GameObject button)
    {
        if (!sIsEnable)
        {
            return;
        }
        // sLastTime is static, so clicks are debounced across all instances. After a click at
        // 10.0s, one at 10.2s is dropped and one at 10.4s runs.
        if (Time.realtimeSinceStartup - sLastTime > 0.3f)
        {
            sLastTime = Time.realtimeSinceStartup;
            DoAction();
            if (onClick != null)
            {
                onClick(gameObject, obj);
            }
        }
    }
	
	void ButtonPressed(GameObject button, bool state)
	{
		if (!sIsEnable)
		{
			return;
		}
		SingletonScript<UIActionHandler>.Instance.HandlePressed(button, state);
	}

	public void ClearListener()
	{
		onClick = null;
	}
}
