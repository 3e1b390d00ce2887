using UnityEngine;

/// <summary>
/// A stage clock counting up in game seconds from Start until targetTime (no limit when targetTime is not above
/// 0); it reports every frame it runs and once when it reaches the target.
/// </summary>
public class ak_Timer : MonoBehaviour
{
    public enum TimerEvent
    {
        OnTimeUp,
        OnUpdate
    }

    public delegate void OnTimerEvent(TimerEvent timerEvent);

    public event OnTimerEvent onTimerEvent;

    public float currentTime;

    public float targetTime;

    public bool isRunning { get; private set; }

    public void Start(float target)
    {
        targetTime = target;
        currentTime = 0;
        isRunning = true;
    }

    public void Stop()
    {
        isRunning = false;
    }

    void Update()
    {
        if (!isRunning)
        {
            return;
        }
        currentTime += Time.deltaTime;
        if (targetTime > 0 && currentTime >= targetTime)
        {
            currentTime = targetTime;
            isRunning = false;
        }
        if (onTimerEvent != null)
        {
            onTimerEvent(TimerEvent.OnUpdate);
        }
        if (!isRunning && onTimerEvent != null)
        {
            onTimerEvent(TimerEvent.OnTimeUp);
        }
    }
}
