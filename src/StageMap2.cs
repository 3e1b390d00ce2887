using UnityEngine;

/// <summary>
/// Guides the player to the stage start button. It is skipped once stage1 has been cleared.
/// </summary>
public class StageMap2 : AkTutorial
{
    public override bool Condition()
    {
        if (ak_GameData.Instance.GetStageConfig("stage1").StageCleared())
        {
            return false;
        }

        return true;
    }

    protected override void onStart()
    {
        base.onStart();
        AkTutorialManager.Instance.Show();

        ak_NGUIPrefabHolder _holder = GetState<ak_StageMapState>().GetHolderByName("StageMapPanel");

        GameObject _go = _holder.GetGameObject("level_missionmessage_panel/level_bunnon/level_start");
        GameObject _leftmask = copy(_go);

        GameObject _textclone = _holder.GetGameObject("level_missionmessage_panel/level_bunnon/level_start_label");
        // The start label and energy cost are cloned under the copied button, so they show
        // together with that copy.
        GameObject _new = Object.Instantiate(_textclone) as GameObject;
        // Unity appends "(Clone)" to instantiated names, so it is removed here to keep the
        // original's name.
        _new.name = _new.name.Replace("(Clone)", string.Empty);
        _new.transform.parent = _leftmask.transform;

        GameObject _energyclone = _holder.GetGameObject("level_missionmessage_panel/level_bunnon/level_energy_cost");
        GameObject _new1 = Object.Instantiate(_energyclone) as GameObject;
        _new1.name = _new1.name.Replace("(Clone)", string.Empty);
        _new1.transform.parent = _leftmask.transform;

        AkTutorialManager.Instance.ShowGuideArrow(_go, ArrowDirection.TopLeft);

        AkTutorialManager.Instance.ShowDialog("[ff0000]Tap[-] to start", new Vector2(0f, 0.32f), new Vector2(120, 26));
    }

    protected override void onEnd()
    {
        base.onEnd();
        AkTutorialManager.Instance.Hide();
    }

    /// <summary>
    /// Only "level_yellow" clicks are handled and all others are ignored. The stage map gets the
    /// click before the step ends.
    /// </summary>
    public override void OnClick(GameObject go, object obj)
    {
        string _name = go.name;
        switch (_name)
        {
            case "level_yellow":
                GetState<ak_StageMapState>().OnClick(go, obj);
                TutorialEnd();
                break;
        }
    }
}
