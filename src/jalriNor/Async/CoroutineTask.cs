using System.Collections;

namespace jalriNor.Async
{
    /// <summary>
    /// A coroutine run on the Handler, where yielded AbsCustomCoroutines run inline.
    /// </summary>
    public class CoroutineTask
    {
        public CoroutineTask(IEnumerator coroutine, bool autoStart)
        {
            if (autoStart)
            {
                Handler.Instance.StartCoroutineCustom(coroutine);
            }
        }
    }
}
