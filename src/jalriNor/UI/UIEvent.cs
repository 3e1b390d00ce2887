using UnityEngine;

namespace jalriNor.UI
{
    /// <summary>
    /// A UI object's own action, run by its click before the click's listeners; none by default.
    /// </summary>
    public class UIEvent : MonoBehaviour
    {
        public virtual void DoAction()
        {
        }
    }
}
