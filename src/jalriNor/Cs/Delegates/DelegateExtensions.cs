using System;
using System.ComponentModel;
using System.Reflection;

namespace jalriNor.Cs.Delegates
{
    /// <summary>
    /// Works only on objects that keep their handlers in a non-public "Events" property of type
    /// EventHandlerList. For any other object, no handlers are found.
    /// </summary>
    public class DelegateExtensions
    {
        /// <summary>
        /// 移除指定对象全部的这个事件侦听
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <param name="eventName"></param>
        public static void RemoveEvent<T>(T t, string eventName)
        {
            if (t == null)
            {
                return;
            }
            // Each handler in the invocation list is removed one by one. Nothing happens when no
            // handlers are found.
            Delegate[] delagetes = GetObjectEventList(t, eventName);

            if (delagetes == null)
            {
                return;
            }
            // eventName names the key field, not the event, so the handlers are taken out of the
            // handler list under the key they were found with.
            EventHandlerList eventHandlerList = (EventHandlerList)t.GetType().GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(t, null);
            object key = GetEventKeyField(t, eventName).GetValue(t);
            foreach (Delegate method in delagetes)
            {
                eventHandlerList.RemoveHandler(key, method);
            }
        }

        /// <summary>
        /// 获取控件事件方法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <param name="eventName"></param>
        /// <returns></returns>
        public static Delegate[] GetObjectEventList<T>(T t, string eventName)
        {
            PropertyInfo info = t.GetType().GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance);
            if (info != null)
            {
                object obj = info.GetValue(t, null);
                if (obj != null && obj is EventHandlerList)
                {
                    EventHandlerList eventHandlerList = (EventHandlerList)obj;
                    // eventName must name a non-public static field declared on t's type or a base
                    // type, and that field's value is the key into the handler list.
                    FieldInfo field = GetEventKeyField(t, eventName);
                    if (field == null)
                    {
                        return null;
                    }
                    Delegate values = eventHandlerList[field.GetValue(t)];
                    if (values == null)
                    {
                        return null;
                    }
                    return values.GetInvocationList();
                }
            }
            return null;
        }       

        private static FieldInfo GetEventKeyField<T>(T t, string eventName)
        {
            // Private static fields are not inherited, so each type up the chain is searched.
            FieldInfo field = null;
            for (Type type = t.GetType(); field == null && type != null; type = type.BaseType)
            {
                field = type.GetField(eventName, BindingFlags.NonPublic | BindingFlags.Static);
            }
            return field;
        }
    }
}
