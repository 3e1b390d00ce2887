/*
 * A lazily created, per-type singleton. The first Instance() call builds TInstance through
 * Activator and runs Init once.
 */
using System;

public class ak_Singleton<TInstance> where TInstance : ak_Singleton<TInstance>
{
    private static TInstance _instance;

    public static TInstance Instance()
    {
        if (_instance == null) {
			// Activator.CreateInstance(Type) needs a public parameterless constructor on
			// TInstance.
			_instance = Activator.CreateInstance(typeof(TInstance)) as TInstance;

            _instance.Init();
        }
        return _instance;
    }

    /// <summary>
    /// 实例创建后初始化。
    /// </summary>
    protected virtual void Init()
    {
    }
}
