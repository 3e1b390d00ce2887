/*
 * Runs the stage-map tutorial step while stage1 is not yet cleared. When started, it builds a
 * duplicate of the start button and attaches copies of the button's label and energy cost to it.
 * It then aims a guide arrow at the original button and shows a hint dialog. Only a click on the
 * object named level_yellow is handled: it goes to the stage-map state, and then the step ends.
 */
using UnityEngine;

public class StageMap2 : AkTutorial
{
    /// <summary>
    /// Returning false makes TutorialStart go straight to TutorialEnd, so the step is passed over
    /// once stage1 is cleared.
    /// </summary>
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

        GameObject startButton = _holder.GetGameObject("level_missionmessage_panel/level_bunnon/level_start");
        GameObject startCopy = copy(startButton);

        GameObject startLabel = _holder.GetGameObject("level_missionmessage_panel/level_bunnon/level_start_label");
        GameObject startLabelCopy = Object.Instantiate(startLabel) as GameObject;
        // Instantiate appends (Clone) to the name, and stripping it keeps the copy's name equal to
        // the original's.
        startLabelCopy.name = startLabelCopy.name.Replace("(Clone)", string.Empty);
        startLabelCopy.transform.parent = startCopy.transform;

        GameObject energyCost = _holder.GetGameObject("level_missionmessage_panel/level_bunnon/level_energy_cost");
        GameObject energyCostCopy = Object.Instantiate(energyCost) as GameObject;
        energyCostCopy.name = energyCostCopy.name.Replace("(Clone)", string.Empty);
        energyCostCopy.transform.parent = startCopy.transform;

        AkTutorialManager.Instance.ShowGuideArrow(startButton, ArrowDirection.TopLeft);

        AkTutorialManager.Instance.ShowDialog("[ff0000]Tap[-] to start", new Vector2(0f, 0.32f), new Vector2(120, 26));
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
            // The stage-map state gets the click before TutorialEnd runs, so it handles the click
            // while this step is still the current tutorial.
            case "level_yellow":
                GetState<ak_StageMapState>().OnClick(go, obj);
                TutorialEnd();
                break;
        }
    }
}
