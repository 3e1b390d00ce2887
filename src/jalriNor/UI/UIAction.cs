/*
 * Six UI actions, from Custom at 0 to OpenScene at 5.
 */
namespace jalriNor.UI
{
    public enum UIAction
    {
        Custom,
        ShowPanel,
        HidePanel,
        ShowPopup,
        HidePopup,
        OpenScene,
    }
}
