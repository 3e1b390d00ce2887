using System;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Unity;

/// <summary>
/// The stage clocks (ak_Timer, one per name) and the background timers, which count down in wall-clock time and are
/// saved in PlayerPrefs, so they go on across scenes and restarts. A background timer that ends is removed and
/// posted through ak_EventManager; the energy timer first gives one energy back and runs again until energy is full.
/// </summary>
public class TimerManager : SingletonScript<TimerManager>
{
    /// <summary>
    /// The epoch of server times given in seconds.
    /// </summary>
    public static readonly DateTime sFromTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private const string PREF_BG_TIMERS = "BG_TIMERS";

    private readonly Dictionary<string, ak_Timer> timers = new Dictionary<string, ak_Timer>();

    private readonly Dictionary<string, BgTimer> bgTimers = new Dictionary<string, BgTimer>();

    private DateTime startTime;

    private DateTime Now
    {
        get { return startTime.AddSeconds(Time.realtimeSinceStartup); }
    }

    public override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        startTime = DateTime.UtcNow.AddSeconds(-Time.realtimeSinceStartup);
        foreach (string saved in PlayerPrefs.GetString(PREF_BG_TIMERS).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = saved.Split('=');
            Add(parts[0], new DateTime(long.Parse(parts[1]), DateTimeKind.Utc));
        }
    }

    public ak_Timer GetTimer(string key)
    {
        ak_Timer timer;
        if (!timers.TryGetValue(key, out timer))
        {
            timers[key] = timer = gameObject.AddComponent<ak_Timer>();
        }
        return timer;
    }

    public BgTimer GetBgTimer(string key)
    {
        BgTimer bgTimer;
        bgTimers.TryGetValue(key, out bgTimer);
        return bgTimer;
    }

    public BgTimer AddOrUpdateBgTimer(string key, int hours, int minutes, int seconds, string trigger = null)
    {
        return Add(key, Now + new TimeSpan(hours, minutes, seconds));
    }

    public void RemoveBgTimer(string key)
    {
        bgTimers.Remove(key);
        Save();
    }

    void Update()
    {
        foreach (BgTimer bgTimer in new List<BgTimer>(bgTimers.Values))
        {
            bgTimer.timeSpan = bgTimer.endTime - Now;
            if (bgTimer.timeSpan.Ticks > 0)
            {
                continue;
            }
            RemoveBgTimer(bgTimer.key);
            if (bgTimer.key == ak_GameData.TIMER_ENERGY)
            {
                ak_GameData.Instance.UpdateItemConfig(ak_GameData.ENERGY_ID, 1);
                if (!ak_GameData.Instance.IsEnergyFull())
                {
                    Add(bgTimer.key, bgTimer.endTime.AddMinutes(ak_GameData.ENERGY_REFILL_TIME));
                }
            }
            ak_EventManager.Instance.Post(bgTimer);
        }
    }

    private BgTimer Add(string key, DateTime endTime)
    {
        BgTimer bgTimer = GetBgTimer(key) ?? new BgTimer(key);
        bgTimer.endTime = endTime;
        bgTimer.timeSpan = endTime - Now;
        bgTimers[key] = bgTimer;
        Save();
        return bgTimer;
    }

    private void Save()
    {
        List<string> saved = new List<string>();
        foreach (BgTimer bgTimer in bgTimers.Values)
        {
            saved.Add(bgTimer.key + "=" + bgTimer.endTime.Ticks);
        }
        PlayerPrefs.SetString(PREF_BG_TIMERS, string.Join(";", saved.ToArray()));
    }
}
