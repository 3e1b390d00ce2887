using System.Collections;

namespace jalriNor.Async
{
    /// <summary>
    /// A wait that Handler.StartCoroutineCustom runs inline when a coroutine yields it.
    /// </summary>
    public abstract class AbsCustomCoroutine
    {
        public abstract IEnumerator CoroutineMethod();
    }
}
