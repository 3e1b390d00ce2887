/*
 * Base for tutorial steps that keep their completion in PlayerPrefs and chain to a next step.
 * TutorialStart either makes the step the manager's current tutorial and runs onStart, or ends it
 * at once. TutorialEnd marks the step done, runs onEnd the first time only, and then starts the
 * next step or clears the current tutorial.
 */
using UnityEngine;
using jalriNor.Unity;

[System.Serializable]
public abstract class TutorialBase : ITutorial
{
    public const int ONE_LINE_LABEL_HEIGHT = 26;
    public const int TWO_LINE_LABEL_HEIGHT = 32;
    #region ITutorial implementation

    protected ITutorial nextTutorial;

    public string Key
    {
        get
        {
            // For example, StageMap2 gets the key T_StageMap2, so each concrete type has a single
            // saved flag.
            return "T_"+this.GetType().Name;
        }
    }

    public bool Done
    {
        get
        {
            // A key that was never saved reads as 0, so a new step counts as not done.
            return PlayerPrefs.GetInt(Key) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(Key, value ? 1 : 0);
        }
    }

    protected abstract void onStart();
    protected abstract void onEnd();

    public virtual ITutorial NextTutorial
    {
        get
        {
            return nextTutorial;
        }
        set
        {
            nextTutorial = value;
        }
    }

    public void TutorialStart()
    {
        if (Done || !Condition())
        {
            TutorialEnd();
            return;
        }
        SingletonScript<AkTutorialManager>.Instance.CurrentTutorial = this;
        onStart();
    }

    public void TutorialEnd()
    {
        // A skipped step also passes through here, so it is marked done and its onEnd runs even
        // though onStart never did.
        if (!Done)
        {
            Done = true;
            onEnd();
        }

        if (NextTutorial != null)
        {
            NextTutorial.TutorialStart();
        }
        else
        {
            SingletonScript<AkTutorialManager>.Instance.CurrentTutorial = null;
        }
    }

    public virtual bool Condition()
    {
        return true;
    }

    #endregion
}
