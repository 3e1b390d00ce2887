/*
 * Shows a stage warning over a mask panel. Reset stores the stage's config, and the buttons either
 * close the dialog, start that stage, or close it and open the weapon upgrade screen after a short
 * delay.
 */
using UnityEngine;
using yX;
using jalriNor.Excel;

public class ak_WarningDialog : ak_NGUIDialogState {

    private StageConfig currConfig;

    public override void Init()
    {
        AddHolder(new ak_NGUIPrefabHolder("WarningPanel"));
        AddHolder(new ak_NGUIPrefabHolder("MaskPanel"));
        // The mask panel is set one depth below the warning panel so it draws behind it, which
        // requires both holders to be added first.
        GetHolderByName("MaskPanel").go.GetComponent<UIPanel>().depth = GetHolderByName("WarningPanel").go.GetComponent<UIPanel>().depth - 1;
    }

    public override void OnClick(GameObject go, object obj)
    {
        switch (go.name)
        {
            case "level3_cancel":
                DoodleLegion.Instance.UILast();
                break;
            case "level3_start":
                // The feature view is hidden only when StageStart returns true.
                if (ak_StageMapState.StageStart(currConfig))
                {
                    DoodlePlatform.HideFeatureview();
                }
                break;
            case "level3_upgrade":
                // The warning dialog is closed first; the upgrade screen is pushed once the map is back.
                DoodleLegion.Instance.UILast();
                DoodlePlatform.HideFeatureview();
                Handler.Instance.HandleDelay(delegate(Handler.Message message) { DoodleLegion.Instance.UINext<ak_WeaponUpgradeState>(); }, 0.2f, true);
                SoundManager.Instance.PlayEffect("system_button", false);
                break;
            case "level3_close":
                DoodleLegion.Instance.UILast();
                break;
        }
    }

    public override void Reset(params object[] messages)
    {
        base.Reset(messages);
        // The first message must be a StageConfig, or the index or cast throws; until Reset runs,
        // currConfig is null for a start click.
        currConfig = (StageConfig)messages[0];
    }
}
