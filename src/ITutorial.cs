/// <summary>
/// A tutorial step that links to a next step, forming a chain of steps.
/// </summary>
public interface ITutorial
{
    string Key { get; }

    bool Done { get; set; }

    ITutorial NextTutorial { get; set; }

    bool Condition();

    void TutorialStart();

    void TutorialEnd();
}
