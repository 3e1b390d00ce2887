using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// Shared test helper: a clean engine and game, and a fresh save folder.
public static class Support
{
    static readonly Assembly Game = typeof(Handler).Assembly;

    // Game statics that outlive a scene: "Type.field" = value after a reset (default when absent).
    static readonly (string field, object value)[] Statics =
    {
        ("NGUIClick.sLastTime", 0f), ("NGUIClick.sIsEnable", true), ("UnityHandler.sInstance", null),
        ("ak_EventManager.sEventManager", null), ("jalriNor.Unity.SysInfoManager.sInited", false),
        ("jalriNor.Unity.SysInfoManager.isXiaoY", false), ("ak_GameData.sInstance", null), ("ak_GameData.sGenerator", null),
        ("ak_PlayingUIManager.instance", null), ("ak_InGameManager.inited", false), ("SimpleBlurEffect.blurTex", null),
        ("ak_AchievementState.bannerObj", null), ("SoundManager._Instance", null), ("ak_EnemyWeapon.lastCountingEnemy", null),
        ("ak_AIEventsAgent.wayPointId", 0), ("ak_EnemySpawnPoint.spawnPointId", 0),
        ("GameContextBoolExpression.sExpressions", null),
    };

    // The repo's src/ folder (Application.dataPath).
    public static string SrcDir
    {
        get
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                if (File.Exists(Path.Combine(dir.FullName, "src", "Assembly-CSharp.csproj")))
                    return Path.Combine(dir.FullName, "src");
            throw new DirectoryNotFoundException("src/Assembly-CSharp.csproj");
        }
    }

    // Resets the engine, every game singleton and the statics above; returns a new empty save folder,
    // already set as persistentDataPath, with dataPath = src/.
    public static string Reset()
    {
        Player.Reset();
        foreach (var t in Game.GetTypes())
        {
            if (t.ContainsGenericParameters) continue;
            Clear(typeof(jalriNor.Cs.Singleton<>), t, "sInstance");
            Clear(typeof(jalriNor.Unity.SingletonScript<>), t, "sInstance");
            Clear(typeof(ak_Singleton<>), t, "_instance");
        }
        foreach (var (field, value) in Statics)
        {
            var dot = field.LastIndexOf('.');
            Game.GetType(field.Substring(0, dot))?.GetField(field.Substring(dot + 1), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.SetValue(null, value);
        }
        var save = Path.Combine(Path.GetTempPath(), "archery-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(save);
        Application.dataPath = SrcDir;
        Application.persistentDataPath = save;
        return save;
    }

    static void Clear(Type generic, Type t, string field)
    {
        Type closed;
        try { closed = generic.MakeGenericType(t); }
        catch (ArgumentException) { return; }
        closed.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }
}
