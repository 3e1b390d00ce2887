using jalriNor.Cs;

namespace jalriNor.Unity
{
    /// <summary>
    /// The device's Android version checks; the stand-in device is a current phone, so both answer true.
    /// </summary>
    public class AndroidManager : Singleton<AndroidManager>
    {
        public bool IsHigherThan23()
        {
            return true;
        }

        public bool IsHigherThan50()
        {
            return true;
        }
    }
}
