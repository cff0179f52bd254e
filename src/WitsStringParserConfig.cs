/*
 * Configurations mapping WITS item codes to record property names. The default config builds one
 * static map per TRecord from WitsInputCodeAttribute. The typed config reads its own string
 * properties, named after T's properties, each holding ';'-separated codes, and caches the map on
 * the first call. LoadFromFile copies settable values from a JSON-loaded T into this instance. It
 * must run before the first GetWitsCode_NameDict call, because the cached map is never rebuilt.
 */
using ijw.Next.AppConfig;
using ijw.Next.Reflection;
using ijw.Next.Serialization.Json;
using ijw.Next;
using System.Collections.Generic;
using System.Reflection;

namespace Lorlatro.DataAcquisition
{
    public abstract class WitsStringParserConfig : Config
    {
        public abstract Dictionary<string, string> GetWitsCode_NameDict();
        public override string ToString() => Name;
    }

    /// <summary>
    /// 基于Wits的Item和记录类型属性名称标识的配置
    /// </summary>
    public class WitsStringParserDefaultConfig<TRecord> : WitsStringParserConfig
    {
        private static readonly Dictionary<string, string> _DICT;
        /// <summary>
        /// A static constructor runs once per closed TRecord type, so every instance for that
        /// TRecord shares one map.
        /// </summary>
        static WitsStringParserDefaultConfig()
        {
            _DICT = new Dictionary<string, string>();
            var v = typeof(TRecord).GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach(var i in v)
            {
                var code=i.GetAttrValueNullable<WitsInputCodeAttribute, string>(w =>w.Code);
                if (code !=null){
                    // If two properties carry the same input code, the one enumerated later
                    // overwrites the earlier.
                    _DICT.AddOrUpdate(code, i.Name);
                }
            }
        }

        /// <summary>
        /// Returns the shared static dictionary itself, so changing it affects every instance for
        /// that TRecord.
        /// </summary>
        public override Dictionary<string, string> GetWitsCode_NameDict() => _DICT;

    }



    /// <summary>
    /// 拓展性较强的配置,可以通过配置更改任意采集的数据
    /// </summary>
    public abstract class WitsStringParserTypedConfigBase<T> : WitsStringParserConfig
    {
        private Dictionary<string, string> _dict;

        /// <summary>
        /// Default codes. They are used only when T has properties named JTH, DATE or TIME, since
        /// the map walks T's properties and reads the same name from this instance.
        /// </summary>
        public string JTH { get; set; } = "0801";
        public string DATE { get; set; } = "0805";
        public string TIME { get; set; } = "0806";
        public override Dictionary<string, string> GetWitsCode_NameDict()
        {
            if (_dict == null)
            {
                _dict = new Dictionary<string, string>();
                var v = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public);
                foreach (var i in v)
                {
                    var name = this.Get<string>(i.Name).ToStringAnyway("");
                    // Example: a value "0801;0811" maps both codes to that property name.
                    var items = name.Split(';');
                    foreach (var k in items)
                    {
                        // Empty pieces are skipped. The first property to claim a code keeps it,
                        // unlike the default config, where the last one wins.
                        if (k.IsNullOrEmpty() || _dict.ContainsKey(k))
                        {
                            continue;
                        }
                        _dict.Add(k, i.Name);
                    }
                }
            }
            return _dict;
        }
        public void LoadFromFile(string filename)
        {
            var v = filename.LoadJsonObjectFromFile<T>();
            foreach (var i in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy))
            {
                // GetSetMethod() without arguments returns only a public setter, so properties
                // with non-public setters keep their current values.
                if (i.GetSetMethod() != null)
                {
                    i.SetValue(this, i.GetValue(v));
                }
            }
        }
    }


}
