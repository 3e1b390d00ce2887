/*
 * Carries three strings to a scene as its ISceneParam: the state to enter next, a dialog state and
 * a cleared-dungeon state, each readable and writable after construction.
 */
using jalriNor.Unity.Scenes;

/// <summary>
/// Scene Parameter
/// </summary>
public class MainSceneParam : ISceneParam
{
    // Next state name
    private string nextState;

    // Dialog state
    private string dialogState;

    // Current cleared dungeon state
    private string currentCleared;

    /// <summary>
    /// Only nextState is required; the other two default to the empty string rather than null, so
    /// an unset value reads as "".
    /// </summary>
    public MainSceneParam(string nextState, string dialogState = "", string currentCleared = "")
    {
        this.nextState = nextState;
        this.dialogState = dialogState;
        this.currentCleared = currentCleared;
    }

    public string NextState
    {
        get { return nextState; }
        set { nextState = value; }
    }

    public string DialogState
    {
        get { return dialogState; }
        set { dialogState = value; }
    }

    public string CurrentCleared
    {
        get { return currentCleared; }
        set { currentCleared = value; }
    }
}
