/*
 * Reflection helpers that read fields, format an object's fields as text, set properties by name
 * (including dotted paths through recursion), and copy an object field by field. The SetProperty
 * overloads catch every exception and report it through Logger.E instead of throwing. Field and
 * property lookups include public and non-public instance members of the runtime type. The
 * parameterless generic overloads build a throwaway instance with Activator.CreateInstance only to
 * get that type, so T needs a parameterless constructor.
 */
using System;
using System.Reflection;
using jalriNor.Devs;

namespace jalriNor.Cs
{
    public class ClassHelper
    {
        /// <summary>
        /// 获取特性
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="memberInfo"></param>
        public static T GetAttribute<T>(MemberInfo memberInfo) where T : Attribute
        {
            // Returns null when the attribute is absent, and the cast of null to T stays null.
            // More than one matching attribute makes GetCustomAttribute throw
            // AmbiguousMatchException.
            Attribute attr = Attribute.GetCustomAttribute(memberInfo, typeof(T));
            return (T)attr;
        }

        public static string ToString<T>(T t)
        {
            if (t == null)
            {
                return null;
            }

            // Worked example: an object of a type Foo with fields a = 1 and b = "x" gives "[Foo\n
            // a:1\n    b:x\n]". Field order is whatever GetFields returns.
            string str = "[";
            string typeName = t.GetType().Name;
            str += typeName + "\n";
            FieldInfo[] fieldInfos = GetFields(t);
            for (int i = 0; i < fieldInfos.Length; i++)
            {
                string partStr = "    " + fieldInfos[i].Name + ":{0}\n";
                str += string.Format(partStr, fieldInfos[i].GetValue(t));
            }
            str += "]";
            return str;
        }

        public static object GetValue<T>(T t, string fieldName)
        {
            if (t == null || string.IsNullOrEmpty(fieldName))
            {
                return null;
            }

            // Only fields are searched, by exact case-sensitive name. An unknown name and a field
            // holding null both give null.
            FieldInfo[] fieldInfos = GetFields(t);
            foreach (FieldInfo fieldInfo in fieldInfos)
            {
                if (fieldInfo.Name.Equals(fieldName))
                {
                    return fieldInfo.GetValue(t);
                }
            }
            return null;
        }

        public static FieldInfo[] GetFields<T>(T t)
        {
            // Private fields declared on base classes are not returned by these flags. Public and
            // protected inherited fields are returned.
            return t.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public static FieldInfo[] GetFields<T>()
        {
            T t = Activator.CreateInstance<T>();
            return GetFields<T>(t);
        }

        public static PropertyInfo[] GetProperties<T>(T t)
        {
            return t.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public static PropertyInfo[] GetProperties<T>()
        {
            T t = Activator.CreateInstance<T>();
            return GetProperties<T>(t);
        }

        /**
         * 设置某个对象的属性
         */

        public static void SetProperty<T>(T obj, string propertyName, object value)
        {
            try
            {
                // The static type T is used, not obj's runtime type, and GetProperty finds public
                // properties only. An unknown name leads to a null PropertyInfo whose exception is
                // caught and logged.
                Type type = typeof(T);
                PropertyInfo propertyInfo = type.GetProperty(propertyName);
                propertyInfo.SetValue(obj, value, null);
            }
            catch (Exception e)
            {
                Logger.E(e.ToString());
            }
        }

        public static void SetProperty(string typeName, object obj, string propertyName, object value)
        {
            try
            {
                // The text before the last dot is taken as the assembly name: "Game.Player"
                // becomes "Game.Player, Game". A name with no dot is passed as it is, and
                // Type.GetType then searches the calling assembly and mscorlib.
                string str = typeName.LastIndexOf(".") > 0 ? typeName + ", " + typeName.Substring(0, typeName.LastIndexOf(".")) : typeName;
                Type type = Type.GetType(str);

                Logger.D("name:" + str);

                //更改的是子属性值
                if (propertyName.Contains("."))
                {
                    // A dotted path recurses. For "Pos.x" it reads Pos, sets x on it, then writes
                    // Pos back. The write-back matters when Pos is a struct, because propertyValue is then
                    // a boxed copy.
                    int i = propertyName.IndexOf(".");
                    string part1 = propertyName.Substring(0, i);
                    string part2 = propertyName.Substring(i + 1, propertyName.Length - i - 1);

                    PropertyInfo propertyInfo = type.GetProperty(part1);
                    object propertyValue = propertyInfo.GetValue(obj, null);
                    // The nested property's type name goes through the same assembly-name rule on
                    // the recursive call.
                    SetProperty(propertyInfo.PropertyType.FullName, propertyValue, part2, value);
                    propertyInfo.SetValue(obj, propertyValue, null);
                }
                else
                {
                    PropertyInfo propertyInfo = type.GetProperty(propertyName);
                    propertyInfo.SetValue(obj, value, null);
                }
            }
            catch (Exception e)
            {
                Logger.E(e.ToString());
            }
        }

        public static void SetProperty(Type type, object obj, string propertyName, object value)
        {
            try
            {
                // Taking the Type directly skips name resolution. A missing property is still only
                // logged.
                PropertyInfo propertyInfo = type.GetProperty(propertyName);
                propertyInfo.SetValue(obj, value, null);
            }
            catch (Exception e)
            {
                Logger.E(e.ToString());
            }
        }

        /// <summary>
        /// 深度克隆一个Object对象
        /// 慎用
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <returns></returns>
        public static T DeepClone<T>(T t)
        {
            // Copies every instance field value into a new object of t's runtime type made by its
            // parameterless constructor, boxed so that a struct takes the values too. Objects
            // referenced by fields end up shared with the source, not duplicated.
            FieldInfo[] fis = t.GetType().GetFields(BindingFlags.Default | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // t must be non-null, and its runtime type needs a parameterless constructor. Neither
            // failure is caught here.
            object result = Activator.CreateInstance(t.GetType());

            for (int i = 0; i < fis.Length; i++)
            {
                FieldInfo fi = fis[i];

                object value = fi.GetValue(t);
                // Private fields declared on base classes are not in fis, so in the copy they keep
                // whatever the constructor set.
                fi.SetValue(result, value);
            }
            return (T)result;
        }
    }
}
