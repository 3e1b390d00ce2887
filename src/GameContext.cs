/*
 * Keeps two stores behind typed getters and setters: a dictionary for per-stage values and
 * PlayerPrefs strings for saved ones. Saved values are converted with the invariant culture in
 * both directions. Each setter reads the old value, writes the new one, then calls Changed.
 * Changed runs the key's listener chain when its delegate type matches and always re-evaluates
 * GameContextBoolExpression for the key. The expressions read values back through Number, which
 * prefers the session value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using jalriNor.Cs;

/// <summary>
/// The game's key/value store: Kv values live for the session (cleared by OgReset), KvPref values are saved in
/// PlayerPrefs. Every change is passed to the key's listeners and re-evaluates the bool expressions that read it.
/// </summary>
public class GameContext : Singleton<GameContext>
{
    public delegate void KvListener<T>(string key, T oldValue, T newValue, params object[] messages);

    /// <summary>
    /// Values keep their boxed runtime type. An int stored here and read with GetKv&lt;long&gt;
    /// throws InvalidCastException.
    /// </summary>
    private readonly Dictionary<string, object> kv = new Dictionary<string, object>();

    /// <summary>
    /// One combined delegate per key. Registering listeners with different T on the same key makes
    /// Delegate.Combine throw, because combined delegates must share one type.
    /// </summary>
    private readonly Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

    public static bool SHOW_LTO_ONCE;

    public int achv_killed_total { get { return GetKvPref<int>("achv_killed_total"); } set { SetKvPref("achv_killed_total", value); } }
    public int achv_cleared_stage { get { return GetKvPref<int>("achv_cleared_stage"); } set { SetKvPref("achv_cleared_stage", value); } }
    public int achv_headshot_total { get { return GetKvPref<int>("achv_headshot_total"); } set { SetKvPref("achv_headshot_total", value); } }
    public int achv_assassin_kill_total { get { return GetKvPref<int>("achv_assassin_kill_total"); } set { SetKvPref("achv_assassin_kill_total", value); } }
    public int achv_elite_kill_total { get { return GetKvPref<int>("achv_elite_kill_total"); } set { SetKvPref("achv_elite_kill_total", value); } }
    public int achv_bow_owned { get { return GetKvPref<int>("achv_bow_owned"); } set { SetKvPref("achv_bow_owned", value); } }
    public string player_equiped_bow { get { return GetKvPref<string>("player_equiped_bow"); } set { SetKvPref("player_equiped_bow", value); } }
    public int dailycount { get { return GetKvPref<int>("dailycount"); } set { SetKvPref("dailycount", value); } }
    public long lastdailychecktime { get { return GetKvPref<long>("lastdailychecktime"); } set { SetKvPref("lastdailychecktime", value); } }
    public string rate_stage_id { get { return GetKvPref<string>("rate_stage_id"); } }
    public bool setting_music { get { return GetKvPref<bool>("setting_music"); } set { SetKvPref("setting_music", value); } }
    public bool setting_sound { get { return GetKvPref<bool>("setting_sound"); } set { SetKvPref("setting_sound", value); } }
    public bool setting_notify { get { return GetKvPref<bool>("setting_notify"); } set { SetKvPref("setting_notify", value); } }
    public int setting_sensitivity { get { return GetKvPref<int>("setting_sensitivity"); } set { SetKvPref("setting_sensitivity", value); } }
    public int og_time_used { get { return GetKv<int>("og_time_used"); } set { SetKv("og_time_used", value); } }
    public int wave_time_used { get { return GetKv<int>("wave_time_used"); } set { SetKv("wave_time_used", value); } }

    protected GameContext()
    {
    }

    public T GetKv<T>(string key)
    {
        object value;
        return kv.TryGetValue(key, out value) ? (T)value : default(T);
    }

    public void SetKv<T>(string key, T value)
    {
        // The old value is read before the write so listeners get both values. A key not yet set
        // reports default(T), for example 0 for int.
        T old = GetKv<T>(key);
        kv[key] = value;
        Changed(key, old, value, new object[0]);
    }

    public T GetKvPref<T>(string key)
    {
        // Saved text is converted to T, so "42" becomes 42 for int and "True" becomes true for
        // bool. A missing key falls back to Default, whose result is cast to T. A key handled
        // there must be read with the matching type, for example setting_sensitivity as int.
        return PlayerPrefs.HasKey(key) ? (T)Convert.ChangeType(PlayerPrefs.GetString(key), typeof(T), CultureInfo.InvariantCulture) : (T)Default(key, default(T));
    }

    public void SetKvPref<T>(string key, T value, params object[] messages)
    {
        T old = GetKvPref<T>(key);
        // The invariant culture keeps the stored text independent of device locale. Bools are
        // written as True or False.
        PlayerPrefs.SetString(key, Convert.ToString(value, CultureInfo.InvariantCulture));
        Changed(key, old, value, messages);
    }

    public void RegisterKvListener<T>(string key, KvListener<T> listener)
    {
        Delegate current;
        listeners.TryGetValue(key, out current);
        // Delegate.Combine with a null current returns the listener itself, so the first
        // registration needs no special case.
        listeners[key] = Delegate.Combine(current, listener);
    }

    public void UnregisterKvListener<T>(string key, KvListener<T> listener)
    {
        Delegate current;
        if (listeners.TryGetValue(key, out current))
        {
            // Removing the last listener leaves null in the dictionary. Changed then fails the
            // type test and calls nothing.
            listeners[key] = Delegate.Remove(current, listener);
        }
    }

    /// <summary>
    /// Clears the session values of the stage just played.
    /// </summary>
    public void OgReset()
    {
        // Keys are copied before Clear so each cleared key can still be re-evaluated. Listeners
        // are not told about the reset.
        List<string> keys = new List<string>(kv.Keys);
        kv.Clear();
        foreach (string key in keys)
        {
            GameContextBoolExpression.Evaluate(key);
        }
    }

    /// <summary>
    /// A key's number as the bool expressions read it: the session value, else the saved one.
    /// </summary>
    internal int Number(string key)
    {
        // Session values go through Convert.ToInt32, so a stored bool gives 0 or 1. A key in
        // neither store falls back through GetKvPref to Default, for example player_power.
        return kv.ContainsKey(key) ? Convert.ToInt32(kv[key]) : GetKvPref<int>(key);
    }

    /// <summary>
    /// A fresh install's values: settings on and in the middle, the power of the starting weapons.
    /// </summary>
    private object Default(string key, object value)
    {
        switch (key)
        {
            case "setting_music":
            case "setting_sound":
            case "setting_notify":
                return true;
            case "setting_sensitivity":
                return 50;
            case "player_power":
                // Computed from the equipped bow each time the key is missing; the result is not
                // stored.
                return (int)ak_GameData.Instance.CalcPower(ak_GameData.Instance.GetEquipedBowInfo());
        }
        return value;
    }

    private void Changed<T>(string key, T old, T value, object[] messages)
    {
        Delegate current;
        // Runs only when the stored delegate is exactly KvListener<T> for this call's T. A
        // KvListener<int> is skipped when the value is set as long.
        if (listeners.TryGetValue(key, out current) && current is KvListener<T>)
        {
            ((KvListener<T>)current)(key, old, value, messages);
        }
        // The expressions run after the listeners, and they run even when the value did not
        // change.
        GameContextBoolExpression.Evaluate(key, messages);
    }
}
