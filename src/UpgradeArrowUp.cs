/*
 * Tutorial step that copies the weapon panel's upgrade button, points a guide arrow at it and
 * shows an upgrade hint. It is skipped once P_weapon_01 is above level 1.
 */
using UnityEngine;

public class UpgradeArrowUp : AkTutorial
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
        GameObject button = _holder.GetGameObject("upgrade_right/upgrade_upgrade");

        copy(button);
        
        AkTutorialManager.Instance.ShowGuideArrow(button, ArrowDirection.TopLeft);

        AkTutorialManager.Instance.ShowDialog("Tap to [ff0000]UPGRADE[-] the arrow", new Vector2(0f, 0.32f), new Vector2(140, 26));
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
            // Here the step ends before the click is forwarded, so the upgrade state handles the
            // click after any next step has already been started.
            case "upgrade_start_green":
                TutorialEnd();
                GetState<ak_WeaponUpgradeState>().OnClick(go, obj);
                break;
        }
    }
}
