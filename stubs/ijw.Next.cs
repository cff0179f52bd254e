// Stand-in for the maker's ijw.Next library, which can't be had here: only the members that src/ calls.
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace ijw.Next
{
    public static class ObjectExt
    {
        public static string ToStringAnyway(this object obj, string defaultValue) => obj == null ? defaultValue : obj.ToString();

        public static bool IsNullOrEmpty(this string str) => string.IsNullOrEmpty(str);
    }
}

namespace ijw.Next.Reflection
{
    public static class ReflectionExt
    {
        public static T FirstAttributeOrDefault<T>(this PropertyInfo pi) where T : Attribute => pi.GetCustomAttributes<T>().FirstOrDefault();

        /// <summary>
        /// 读取名为 propertyName 且类型为 T 的公共属性的值;在 Type 上调用时读取该类型的静态属性。
        /// 属性不存在或类型不符时返回默认值,且不调用其 getter
        /// </summary>
        public static T Get<T>(this object obj, string propertyName)
        {
            var isType = obj is Type;
            var type = isType ? (Type)obj : obj.GetType();
            var pi = type.GetProperty(propertyName, BindingFlags.Public | (isType ? BindingFlags.Static : BindingFlags.Instance));
            if (pi == null || pi.PropertyType != typeof(T))
            {
                return default;
            }
            return (T)pi.GetValue(isType ? null : obj);
        }
    }
}

namespace ijw.Next.Serialization.Json
{
    public static class JsonExt
    {
        public static T LoadJsonObjectFromFile<T>(this string fileName) => JsonConvert.DeserializeObject<T>(File.ReadAllText(fileName));

        public static void SaveObjectToJsonFile(this object obj, string fileName) => File.WriteAllText(fileName, JsonConvert.SerializeObject(obj, Formatting.Indented));
    }
}

namespace ijw.Next.AppConfig
{
    public class Config
    {
        public string Name { get; set; }
    }
}

namespace ijw.Next.Log
{
    public interface ILogger
    {
        void WriteInfo(string message);
        void WriteTrace(string message);
    }
}

namespace ijw.Next.Threading.Tasks
{
    public static class TaskHelper
    {
        /// <summary>
        /// 在后台任务中运行
        /// </summary>
        public static void Run(Action action) => Task.Run(action);
    }
}
