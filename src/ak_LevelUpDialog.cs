/*
 * Runs the level-up dialog. Reset fills the old and new level labels and the reward icon and
 * amount from its messages, plays a collect effect on the icon and shows a bottom feature view.
 * Leaving the dialog by push or pop hides that view. The yellow button runs the stored callback,
 * if any, and then goes back. A mask panel is set one depth below the dialog panel.
 */
using System;
using System.Collections;
using UnityEngine;
using jalriNor.UI;
using jalriNor.Unity;

public class ak_LevelUpDialog : ak_NGUIDialogState
{
    private string panelName = "LevelUpPanel";
    private int levelBefore;
    private int levelAfter;
    ak_RewardAdpter rewardAdpter;
    Action callback;

    public override void Init()
    {
        AddHolder(new ak_NGUIPrefabHolder(panelName));
        AddHolder(new ak_NGUIPrefabHolder("MaskPanel"));
        GetHolderByName("MaskPanel").go.GetComponent<UIPanel>().depth = GetHolderByName(panelName).go.GetComponent<UIPanel>().depth - 1;
    }
    public override void OnClick(GameObject go, object obj)
    {
        SingletonScript<SoundManager>.Instance.PlayEffect("system_button");
        var name = go.name;
        switch (name)
        {
            case "tanchuang_yellowbutton":
                // The callback runs before the dialog is left.
                confirm();

                DoodleLegion.Instance.UILast();
                break;
            default:
                break;
        }
    }

    public override IEnumerator PushOut(IUIState state, params object[] messages)
    {
        DoodlePlatform.HideFeatureview();
        return base.PushOut(state, messages);
    }
    public override IEnumerator PopOut(IUIState state, params object[] messages)
    {
        DoodlePlatform.HideFeatureview();
        // Deactivated, then the base pop-out, whatever state it returns to (a dialog or a panel).
        Active(false);
        yield return base.PopOut(state, messages);


    }

    public override void Reset(params object[] messages)
    {
        base.Reset(messages);
        // messages[0] must be a reward adapter; when more are sent, slots 1..3 must be the old
        // level, new level and callback (else none of an earlier showing's are kept).
        rewardAdpter = ((ak_RewardAdpter)messages[0]);
        // Levels and callback are cleared on every Reset, so a showing without them displays LV.0
        // and runs no callback.
        levelBefore = levelAfter = 0;
        callback = null;
        if (messages.Length > 1)
        {
            levelBefore = (int)messages[1];
            levelAfter = (int)messages[2];
            callback = (Action)messages[3];
        }
 
        GetHolderByName(panelName).GetComponent<UILabel>("tanchuang_detail/level_before").text = "LV." + levelBefore;
        GetHolderByName(panelName).GetComponent<UILabel>("tanchuang_detail/level_after").text = "LV." + levelAfter;
        UISprite weapon = GetHolderByName(panelName).GetComponent<UISprite>("tanchuang_detail/tanchuang_gems_2_pic");
        ak_NGUIResHelper.SetIcon(weapon, rewardAdpter.RewardIcon);
        GetHolderByName(panelName).GetComponent<UILabel>("tanchuang_detail/tanchuang_num").text = "x" + rewardAdpter.RewardAmount;

        // Item ids containing P_weapon get a full-width icon; other rewards are narrowed to 0.513
        // of the stretch width.
        if (rewardAdpter.ItemId.Contains("P_weapon"))
        {
            weapon.GetComponent<UIStretch>().relativeSize.x = 1;
        }
        else
        {
            weapon.GetComponent<UIStretch>().relativeSize.x = 0.513f;
        }
        
        // A new effect instance is created on every Reset.
        var eff=ak_ResourcesProvider.Instantiate<GameObject>("Prefabs/Effects/collectEffect");
        ak_NGUIResHelper.PlayParticleAt(weapon.gameObject, eff, null);
        DoodlePlatform.ShowFeatureviewRect(DoodlePlatform.LAND_BOTTOM);

    }

    void confirm()
    {
        // Without a reward adapter the callback is skipped, so a click before any Reset runs
        // nothing.
        if (rewardAdpter == null)
            return;
        if(callback!=null)
            callback(); 
    }
}
