using System;
using jalriNor.Utils;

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

    public string GetTimeStr()
    {
        return StringUtils.ToCountDown((long)timeSpan.TotalMilliseconds, 0);
    }
}
