/// <summary>
/// The rate-the-game screen; only the unused ak_CompleteState.rate() opens it.
/// </summary>
public class ak_RateState : ak_NGUIPanelState
{
}
