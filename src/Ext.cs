/*
 * Extension helpers for dictionaries and for reading a value from a property's attribute.
 * AddOrUpdate and GetValueAnyway wrap a Dictionary lookup so callers get an add-or-overwrite
 * result or a fallback value. The three attribute readers all take the first attribute of type T
 * through FirstAttributeOrDefault and pass it to the caller's selector. They differ only when no
 * such attribute exists: one throws, one returns the given default, and one returns default(V)
 * when no default is passed.
 */
using ijw.Next;
using ijw.Next.Reflection;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Lorlatro.DataAcquisition
{
    public static class Ext
    {
        /// <summary>
        /// 给字典添加或者更新键。返回值指示是否是添加，还是更新
        /// </summary>
        /// <returns>
        ///  <see langword="true" />  当是添加时，返回  <see langword="true" />
        ///   <see langword="false" />  当是更新时，返回 <see langword="false" />
        /// </returns>
        public static bool AddOrUpdate<T, V>(this Dictionary<T, V> dict, T key, V value)
        {
            // A null dictionary fails here before any key is touched.
            if (dict == null) throw new ArgumentNullException(nameof(dict));

            // A key already present is overwritten and reported as false. A new key is added and
            // reported as true. For example, calling twice with the same key returns true and then
            // false.
            if (dict.ContainsKey(key))
            {
                dict[key] = value;
                return false;
            }
            dict.Add(key, value);
            return true;
        }

        /// <summary>
        /// 读取字典的值，当不存在时，返回默认值
        /// </summary>
        public static V GetValueAnyway<T, V>(this Dictionary<T, V> dict, T key, V defaultValue)
        {
            if (dict == null) throw new ArgumentNullException(nameof(dict));
            // TryGetValue needs one lookup, and a missing key yields defaultValue instead of
            // throwing KeyNotFoundException.
            if (dict.TryGetValue(key, out V v))
            {
                return v;
            }
            return defaultValue;
        }



        /// <summary>
        /// 获取第一个特性的值,如果没有获取到特性,抛出异常
        /// </summary>
        public static V GetAttrValue<T, V>(this PropertyInfo pi, Func<T, V> getValueFunc) where T : Attribute
        {
            var a = pi.FirstAttributeOrDefault<T>();
            if (a != null)
            {
                return getValueFunc(a);
            }
            // Thrown without a message when the property has no attribute of type T.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// 获取第一个特性的值,如果没有获取到特性,返回默认值
        /// </summary>
        public static V GetAttrValue<T, V>(this PropertyInfo pi, Func<T, V> getValueFunc, V defaultValue) where T : Attribute
        {
            var a = pi.FirstAttributeOrDefault<T>();
            if (a != null)
            {
                return getValueFunc(a);
            }
            return defaultValue;
        }

        /// <summary>
        /// Same as the overload above, but the fallback may be omitted. It then defaults to
        /// default(V), which is null for string, so callers can test the result for null.
        /// </summary>
        public static V GetAttrValueNullable<T, V>(this PropertyInfo pi, Func<T, V> getValueFunc, V defaultValue = default) where T : Attribute
        {
            var a = pi.FirstAttributeOrDefault<T>();
            if (a != null)
            {
                return getValueFunc(a);
            }
            return defaultValue;
        }

      

    }
}
