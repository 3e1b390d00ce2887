namespace yX.Async
{
    /// <summary>
    /// The older name of jalriNor.Async.WaitForRealSeconds.
    /// </summary>
    public class WaitForRealSeconds : jalriNor.Async.WaitForRealSeconds
    {
        public WaitForRealSeconds(float seconds) : base(seconds)
        {
        }
    }
}
