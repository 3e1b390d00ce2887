/*
 * Two-valued choice: do nothing at 0, or enable and then play at 1.
 */
namespace AnimationOrTween
{
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1
    }
}
