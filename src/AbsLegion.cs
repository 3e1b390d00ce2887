using System.Collections.Generic;
using UnityEngine;
using System.Collections;

// 通过 类型 作为键， 以任意类型的实例 作为value 达到注入的作用
public abstract class AbsLegion<T> : jalriNor.Cs.Singleton<T> where T : AbsLegion<T> {
    // 所有成员
    public Hashtable members;

    // 初始化全部逻辑 与 构造函数分离 使好看点
    protected abstract void Init();

    // 父类(抽象类) 构造函数中调用 抽象方法 的模式
    protected AbsLegion() {
        // The table is created before Init so that Init can already register members.
        members = new Hashtable();
        Init();
    }

    // 获取成员
    public virtual TType Get<TType>() {
        // Members are keyed by the requested type; a type not registered gives null, and casting
        // that to a value type throws.
        return (TType) members[typeof (TType)];
    }

    // 注册一个成员
    public virtual void Register<TType, TInstance>(TInstance t) {
        // The instance is stored under TType, so it can be fetched as an interface or base type;
        // registering again replaces it.
        members[typeof (TType)] = t;
    }

    // 注销一个成员
    public virtual void Unregister<TType>() {
        members.Remove(typeof (TType));
    }
}
