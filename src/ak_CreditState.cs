/*
 * Shows the credits dialog panel and returns to the previous UI state when its close button is
 * clicked.
 */
using UnityEngine;

public class ak_CreditState : ak_NGUIDialogState 
{
	public ak_CreditState() : base()
	{
	}
	
	public override void Init()
	{
		AddHolder(new ak_NGUIPrefabHolder("CreditsPanel"));
	}

	public override void OnClick(GameObject go, object obj)
	{
		base.OnClick(go, obj);
		switch (go.name)
		{
			case "option2_close":
				DoodleLegion.Instance.UILast();
				break;
		}
		// The sound plays for every click, after the base handling.
		SoundManager.Instance.PlayEffect("system_button");
	}
	
	public override void Reset(params object[] messages)
	{
        base.Reset(messages);
	}
}
