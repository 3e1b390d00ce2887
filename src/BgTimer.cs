using System;

/// <summary>
/// A background countdown kept by TimerManager: its end time and the time left as of the last frame.
/// </summary>
public class BgTimer
{
    public string key;

    public DateTime endTime;

    public TimeSpan timeSpan;

    public BgTimer(string key)
    {
        this.key = key;
    }

    /// <summary>
    /// The time left as "hh:mm:ss".
    /// </summary>
    public string GetTimeStr()
    {
        return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
    }
}
