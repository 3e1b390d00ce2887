/*
 * Tutorial step on the weapon panel that copies the arrow tab, points an arrow at it and asks the
 * player to view it. It is skipped once P_weapon_01 is above level 1. A click on
 * upgrade_bow_blue_bg reaches the upgrade state before the step ends, and the chain then moves to
 * UpgradeArrowUp.
 */
using UnityEngine;

public class UpgradeSwitch : AkTutorial
{
    public override bool Condition()
    {
        if (ak_GameData.Instance.GetWeaponInfo("P_weapon_01").level > 1)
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
        GameObject button = _holder.GetGameObject("upgrade_tabs/upgrade_arrow");

        copy(button);

        AkTutorialManager.Instance.ShowGuideArrow(button, ArrowDirection.BottomRight);

        AkTutorialManager.Instance.ShowDialog("[ff0000]Tap[-] to view arrow", new Vector2(0f, 0.32f), new Vector2(120, 26));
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
            case "upgrade_bow_blue_bg":
                GetState<ak_WeaponUpgradeState>().OnClick(go, obj);
                TutorialEnd();

                break;
        }
    }

    public override ITutorial NextTutorial
    {
        get
        {
            // The getter fetches from the manager on every read, so the chain runs UpgradeBowUp,
            // then UpgradeSwitch, then UpgradeArrowUp whatever the setter was given.
            return AkTutorialManager.Instance.GetOrNew<UpgradeArrowUp>();
        }
        set
        {
            nextTutorial = value;
        }
    }
}
