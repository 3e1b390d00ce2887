/*
 * Options dialog for the music, sound and notification toggles and the sensitivity slider. Init
 * loads the option panel with a mask behind it, subscribes to the setting keys and links the
 * slider to the stored sensitivity. Clicks flip the GameContext settings. Any registered setting
 * change calls Reset, which redraws every switch and the slider from GameContext. Destroy removes
 * the same listeners.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Cs;
using System.Collections.Generic;
using System;
using jalriNor.Unity;
using jalriNor.UI;

public class ak_OptionState : ak_NGUIDialogState
{
	public ak_OptionState()
	{
	}

	public override void Init ()
	{
		AddHolder(new ak_NGUIPrefabHolder("OptionPanel"));
		AddHolder (new ak_NGUIPrefabHolder ("MaskPanel"));
		// The mask sits one depth below the option panel so it draws behind the panel's widgets.
		GetHolderByName ("MaskPanel").go.GetComponent<UIPanel> ().depth = GetHolderByName ("OptionPanel").go.GetComponent<UIPanel> ().depth - 1;
		// Each listener simply calls Reset, so the whole panel is redrawn whatever key changed.
		GameContext.Instance.RegisterKvListener<bool>("setting_music", OnToggle);
		GameContext.Instance.RegisterKvListener<bool>("setting_sound", OnToggle);
		GameContext.Instance.RegisterKvListener<bool>("setting_notify", OnToggle);
		GameContext.Instance.RegisterKvListener<int>("setting_sensitivity", OnProgress);
		UISlider slider = GetHolderByName("OptionPanel").GetComponent<UISlider>("option_sensitivity/progress");
		// Converts the slider's 0–1 value to an integer percentage and truncates it: 0.375 gives
		// 37.5, stored as 37.
		slider.onDragFinished = delegate
		{
			GameContext.Instance.setting_sensitivity = (int)((slider.value * 10000f) / 100f);
		};
	}
	
	public override void Destroy ()
	{
		base.Destroy ();
		
		// Must use the same keys and handlers as Init, or the listeners stay registered after the
		// dialog is destroyed.
		GameContext.Instance.UnregisterKvListener<bool>("setting_music", OnToggle);
		GameContext.Instance.UnregisterKvListener<bool>("setting_sound", OnToggle);
		GameContext.Instance.UnregisterKvListener<bool>("setting_notify", OnToggle);
		GameContext.Instance.UnregisterKvListener<int>("setting_sensitivity", OnProgress);
	}
	
	public override void OnClick (GameObject go, object obj)
	{
		switch (go.name)
		{
			// "option_on" and "option_off" both invert the setting rather than set a fixed value.
			// The parent object's name picks which setting changes: with music on, a click on
			// either button turns it off.
			case "option_on":
			SingletonScript<SoundManager>.Instance.PlayEffect ("system_switch");
			Transform parent = go.transform.parent;
			if (parent.name.Equals("option_music"))
			{
				GameContext.Instance.setting_music = !GameContext.Instance.setting_music;
			}
			else if (parent.name.Equals("option_notification"))
			{
				GameContext.Instance.setting_notify = !GameContext.Instance.setting_notify;
			}
			else if (parent.name.Equals("option_sound"))
			{
				GameContext.Instance.setting_sound = !GameContext.Instance.setting_sound;
			}
			break;
			case "option_off":
			SingletonScript<SoundManager>.Instance.PlayEffect ("system_switch");
			Transform offParent = go.transform.parent;
			if (offParent.name.Equals("option_music"))
			{
				GameContext.Instance.setting_music = !GameContext.Instance.setting_music;
			}
			else if (offParent.name.Equals("option_notification"))
			{
				GameContext.Instance.setting_notify = !GameContext.Instance.setting_notify;
			}
			else if (offParent.name.Equals("option_sound"))
			{
				GameContext.Instance.setting_sound = !GameContext.Instance.setting_sound;
			}
			break;

			case "option_bluebutton":
			SingletonScript<SoundManager>.Instance.PlayEffect ("system_button");
			// Opens the credits screen by its state key, the class name.
			SingletonScript<ak_NGUIManager>.Instance.Next(typeof(ak_CreditState).Name);
			break;
			
			case "close_btn":
			case "option_close":
			SingletonScript<SoundManager>.Instance.PlayEffect ("system_button");
			// Both close buttons go back to the previous UI state.
			DoodleLegion.Instance.UILast();
			break;
		}
	}

    private void OnToggle(string key, bool oldValue, bool newValue, params object[] messages)
    {
        this.Reset();
    }

    private void OnProgress(string key, int oldValue, int newValue, params object[] messages)
    {
        this.Reset();
    }

	public override IEnumerator PushOut (IUIState state, params object[] messages)
	{
		DoodlePlatform.HideFeatureview();
		return base.PushOut (state, messages);
	}
	
	public override IEnumerator PopOut (IUIState state, params object[] messages)
	{
		DoodlePlatform.HideFeatureview();
		return base.PopOut (state, messages);
	}

	public override void Reset (params object[] messages)
	{
		base.Reset (messages);
		
		// Reads the current values from GameContext, not from the widgets, so the panel always
		// shows the stored settings.
		ak_NGUIPrefabHolder prefab = GetHolderByName("OptionPanel");
		
		// option_notification drives notify and option_sound drives sound.
		GameObject musicSwitch = prefab.go.transform.Find("option_music").gameObject;
		SetToggle(musicSwitch, GameContext.Instance.setting_music);

        GameObject notifySwitch = prefab.go.transform.Find("option_notification").gameObject;
		SetToggle(notifySwitch, GameContext.Instance.setting_notify);
		
		GameObject soundSwitch = prefab.go.transform.Find("option_sound").gameObject;
		SetToggle(soundSwitch, GameContext.Instance.setting_sound);
		
		SetProgress();

		// The credits entry is hidden every time the panel is refreshed.
		GameObject creditObj = prefab.go.transform.Find("option_credits").gameObject;
		if (creditObj) {
			creditObj.SetActive(false);
		}
	}

	private void SetProgress ()
	{
		// Inverse of the drag handler: a stored 37 gives a slider value of 0.37.
		GetHolderByName("OptionPanel").GetComponent<UISlider>("option_sensitivity/progress").value = GameContext.Instance.setting_sensitivity * 1f / 100;
	}
	
	private void SetToggle (GameObject go, bool toggle)
	{
		// Assumes every switch object has an ak_UISwitch component.
		go.GetComponent<ak_UISwitch>().On = toggle;
	}
}
