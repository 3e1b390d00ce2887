/*
 * Main-menu tutorial step that copies the upgrade button and points an arrow at it. It runs only
 * while both P_weapon_05 and P_weapon_01 are at level 1 or below. A click on main_blue ends the
 * step first and then passes the click to the menu state.
 */
using UnityEngine;
using jalriNor.Cs;

public class UpgradeFirst : AkTutorial
{
    public override bool Condition()
    {
        if (ak_GameData.Instance.GetWeaponInfo("P_weapon_05").level > 1 || ak_GameData.Instance.GetWeaponInfo("P_weapon_01").level > 1)
        {
            return false;
        }
        return true;
    }

    protected override void onStart()
    {
        base.onStart();
        AkTutorialManager.Instance.Show();

        ak_NGUIPrefabHolder _holder = GetState<ak_MenuState>().GetHolderByName("MenuPanel");
        GameObject button = _holder.GetGameObject("main_button/main_upgrade");


        copy(button);

        AkTutorialManager.Instance.ShowGuideArrow(button, ArrowDirection.TopLeft);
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
            case "main_blue":
                // When the current UI is the daily state, UILast is called before the step ends
                // and before the menu state receives the click.
                if (Singleton<DoodleLegion>.Instance.UICurrent() is ak_DailyState)
                {
                    Singleton<DoodleLegion>.Instance.UILast();
                }
                TutorialEnd();
                GetState<ak_MenuState>().OnClick(go, obj);

                break;
        }
    }
}
