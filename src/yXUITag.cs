using UnityEngine;

/// <summary>
/// 标记可编辑的控件。该设定我们是可以在UIDesigner里面进行层级编辑的。
/// </summary>
public class yXUITag : MonoBehaviour
{
    /// <summary>
    /// Marks this control as editable in the layout editor.
    /// </summary>
    public bool editable = true;
}
