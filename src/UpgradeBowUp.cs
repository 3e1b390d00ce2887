/*
 * Tutorial step that highlights the weapon panel's upgrade button while P_weapon_05 is still at
 * level 1 or below. A click on upgrade_start_green goes to the upgrade state, then the mask and
 * arrow are hidden. The step ends 0.7 seconds later through the Handler's delayed callback. Its
 * next step always comes from the manager as UpgradeSwitch.
 */
using UnityEngine;
using jalriNor.Unity;

public class UpgradeBowUp : AkTutorial
{
    public override bool Condition()
    {
        if (ak_GameData.Instance.GetWeaponInfo("P_weapon_05").level > 1)
        {
            return false;
        }
        return true;
    }

    protected override void onStart()
    {
        base.onStart();
        AkTutorialManager.Instance.Show();

        ak_NGUIPrefabHolder _holder = GetState<ak_WeaponUpgradeState>().GetHolderByName("WeaponPanel");
        GameObject button = _holder.GetGameObject("upgrade_right/upgrade_upgrade");

        copy(button);

        AkTutorialManager.Instance.ShowGuideArrow(button, ArrowDirection.TopLeft);

        AkTutorialManager.Instance.ShowDialog("Tap to [ff0000]UPGRADE[-] the bow", new Vector2(0f, 0.32f), new Vector2(140, 26));
    }

    protected override void onEnd()
    {
        base.onEnd();
        AkTutorialManager.Instance.Hide();
    }

    public override void OnClick(GameObject go, object obj)
    {
        switch (go.name)
        {
            case "upgrade_start_green":
                GetState<ak_WeaponUpgradeState>().OnClick(go, obj);
                
                AkTutorialManager.Instance.HideMaskStillBlock();
                AkTutorialManager.Instance.HideGuideArrow();

                // Ending is delayed by 0.7 seconds, so UpgradeSwitch only starts after that wait.
                // Handle ignores the message and just calls TutorialEnd.
                SingletonScript<Handler>.Instance.HandleDelay(Handle, 0.7f, true);
                break;
        }
    }

    public override ITutorial NextTutorial
    {
        get
        {
            // The getter ignores nextTutorial and asks the manager for UpgradeSwitch on every
            // read, so a value stored through the setter does not change the chain.
            return AkTutorialManager.Instance.GetOrNew<UpgradeSwitch>();
        }
        set
        {
            nextTutorial = value;
        }
    }

    private void Handle(Handler.Message message)
    {
        TutorialEnd();
    }
}
