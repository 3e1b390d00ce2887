/*
 * Runs the exit confirmation dialog. When shown, it checks whether the platform reports a small
 * full-screen ad ready. If so, it shows the ad and sets the buttons low (0.08) and the title high
 * (0.9); otherwise it uses 0.4 for the buttons and 0.6 for the title. Yes quits the application,
 * more-games goes back and opens the more-games page, and no just goes back. Its LastState always
 * returns the menu state.
 */
using jalriNor.Cs;
using jalriNor.UI;
using jalriNor.Unity;

public class ak_ExitState : ak_NGUIDialogState
{
    public override void Active(bool active)
    {
        base.Active(active);
        // Hiding the dialog also hides the exit ad, so the ad doesn't stay up after the dialog
        // closes.
        if (!active)
        {
            DoodlePlatform.HideExitAds();
        }
        else
        {

            if (DoodlePlatform.IsFullScreenSmallIsReady())
            {
                DoodlePlatform.ShowExitAds();
                // Each lookup fetches the ExitPanel holder again and changes only the y of that
                // child's relative offset.
                this.GetHolderByName("ExitPanel").GetComponent<UIAnchor>("exit_container/exit_moregame").relativeOffset.y = 0.08f;
                this.GetHolderByName("ExitPanel").GetComponent<UIAnchor>("exit_container/exit_no").relativeOffset.y = 0.08f;
                this.GetHolderByName("ExitPanel").GetComponent<UIAnchor>("exit_container/exit_yes").relativeOffset.y = 0.08f;
                this.GetHolderByName("ExitPanel").GetComponent<UIAnchor>("exit_container/exit_title").relativeOffset.y = 0.9f;
            }
            else
            {
                this.GetHolderByName("ExitPanel").GetComponent<UIAnchor>("exit_container/exit_moregame").relativeOffset.y = 0.4f;
                this.GetHolderByName("ExitPanel").GetComponent<UIAnchor>("exit_container/exit_no").relativeOffset.y = 0.4f;
                this.GetHolderByName("ExitPanel").GetComponent<UIAnchor>("exit_container/exit_yes").relativeOffset.y = 0.4f;
                this.GetHolderByName("ExitPanel").GetComponent<UIAnchor>("exit_container/exit_title").relativeOffset.y = 0.6f;
            }
        }
    }

    public override void Init()
    {
        this.AddHolder(new ak_NGUIPrefabHolder("ExitPanel"));
    }

    public override void OnClick(UnityEngine.GameObject go, object obj)
    {
        base.OnClick(go, obj);
        var name = go.name;
        switch (name)
        {
            case "exit_yesbutton":
                UnityEngine.Application.Quit();
                break;
            case "exit_moregame":
                DoodleLegion.Instance.UILast();
                DoodlePlatform.MoreGames(); 
                break;
            case "exit_nobutton":
                DoodleLegion.Instance.UILast();
                break;

        }
        // The button sound plays for every click, including names not handled above.
        SingletonScript<SoundManager>.Instance.PlayEffect("system_button");
    }

    public override IUIState LastState
    {
        get
        {
            // The setter still passes the value to the base, but this getter never reads it.
            return SingletonScript<ak_NGUIManager>.Instance.GetState(typeof(ak_MenuState).Name);
        }
        set
        {
            base.LastState = value;
        }
    }
}
