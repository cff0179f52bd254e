/*
 * A registry of wellsite data definitions, looked up by name or by code.
 * LorlatroDataInfoCollection indexes a sequence of definitions into two dictionaries and an
 * ordered list, and rejects duplicates. LorlatroDataInfoManager exposes well-known definitions as
 * public static properties. On first access, DataInfos builds the collection from those properties
 * unless LoadFromFile has already replaced it from JSON. LoadFromFile also reassigns each writable
 * static definition property by name. SaveToFile writes whatever has been loaded or built.
 */
using ijw.Next.Serialization.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ijw.Next.Reflection;
using ijw.Next;

namespace Lorlatro.DataAcquisition
{
    /// <summary>
    /// Enumerates definitions in the order they were supplied, and indexes the same instances by
    /// DataName and by Code.
    /// </summary>
    public class LorlatroDataInfoCollection : IEnumerable<WellsiteDataDefinition>
    {
        private readonly Dictionary<string, WellsiteDataDefinition> _dict_by_name = new Dictionary<string, WellsiteDataDefinition>();
        private readonly Dictionary<string, WellsiteDataDefinition> _dict_by_code = new Dictionary<string, WellsiteDataDefinition>();
        private readonly List<WellsiteDataDefinition> _data_infos = new List<WellsiteDataDefinition>();


        public IEnumerable<WellsiteDataDefinition> DataInfos => _data_infos;

        public LorlatroDataInfoCollection(IEnumerable<WellsiteDataDefinition> dataDefs)
        {
            // Both checks run before anything is added. A name or code seen earlier in the
            // sequence aborts construction with ArgumentException, for example two entries both
            // using code "0001".
            foreach (var i in dataDefs)
            {
                if (_dict_by_name.ContainsKey(i.DataName))
                {
                    throw new ArgumentException(i.DataName + " 已经存在!");
                }
                if (_dict_by_code.ContainsKey(i.Code))
                {
                    throw new ArgumentException(i.Code + " 已经存在!");
                }

                _dict_by_name.Add(i.DataName, i);
                _dict_by_code.Add(i.Code, i);
                _data_infos.Add(i);

            }



        }

        public bool TryGetDataInfoByName(string name,out WellsiteDataDefinition dataInfo) => _dict_by_name.TryGetValue(name, out dataInfo);
        public bool TryGetDataInfoByCode(string code,out WellsiteDataDefinition dataInfo) => _dict_by_code.TryGetValue(code, out dataInfo);
        
        public IEnumerator<WellsiteDataDefinition> GetEnumerator() => DataInfos.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => DataInfos.GetEnumerator();
    }



    public static class LorlatroDataInfoManager
    {
        /// <summary>
        /// Code "0001". Like Time, this property is picked up by createDataInfos through reflection
        /// and can be replaced by LoadFromFile, because reflection's SetValue can use the private
        /// setter.
        /// </summary>
        public static WellsiteDataDefinition WellName { get; private set; } = new WellsiteDataDefinition("WellName", "0001", "井号",typeof(string));
        public static WellsiteDataDefinition Time { get; private set; } = new WellsiteDataDefinition("Time", "0002", "记录采集时间",typeof(DateTime));


        #region

        /// <summary>
        /// Null until DataInfos is first read or LoadFromFile runs.
        /// </summary>
        private static LorlatroDataInfoCollection _DATA_INFOS;

        public static bool TryGetDataInfoByName(string dataName, out WellsiteDataDefinition dataInfo) => DataInfos.TryGetDataInfoByName(dataName,out dataInfo);
        public static bool TryGetDataInfoByCode(string code, out WellsiteDataDefinition dataInfo) => DataInfos.TryGetDataInfoByCode(code, out dataInfo);

        public static void LoadFromFile(string fileName)
        {
            var v = fileName.LoadJsonObjectFromFile< IEnumerable<WellsiteDataDefinition>>();
            _DATA_INFOS = new LorlatroDataInfoCollection(v);
          
            var t = typeof(LorlatroDataInfoManager);
            // Returns every public static property, including DataInfos itself. The check below
            // keeps only writable properties of type WellsiteDataDefinition.
            var properties = t.GetProperties(BindingFlags.Public | BindingFlags.Static);
            foreach (var i in properties)
            {
                if (!i.CanWrite || i.PropertyType != typeof(WellsiteDataDefinition))
                {
                    continue;
                }
                // The result is ignored. On a miss, j is left null and replaced by Default, so a
                // file without "Time" leaves Time as the "9999" definition.
                _DATA_INFOS.TryGetDataInfoByName(i.Name, out var j);
                j??=WellsiteDataDefinition.Default;
                // The target argument is irrelevant for a static property.
                i.SetValue(t, j);
            }
        }

        /// <summary>
        /// Reads the field rather than DataInfos, so before any load or build this writes an empty
        /// list rather than the built-in definitions.
        /// </summary>
        public static void SaveToFile(string filename) => (_DATA_INFOS?.DataInfos??new List<WellsiteDataDefinition>()).SaveObjectToJsonFile(filename);




        /// <summary>
        /// ??= builds the collection only while the field is null. After LoadFromFile it returns
        /// the loaded collection.
        /// </summary>
        public static LorlatroDataInfoCollection DataInfos => _DATA_INFOS ??= createDataInfos();

        private static LorlatroDataInfoCollection createDataInfos()
        {
            var dataInfos = new List<WellsiteDataDefinition>();
            var t = typeof(LorlatroDataInfoManager);
            var properties = t.GetProperties(BindingFlags.Public | BindingFlags.Static);
            foreach (var i in properties)
            {
                // Each public static property is read by name. Only non-null
                // WellsiteDataDefinition values are collected.
                var k = t.Get<WellsiteDataDefinition>(i.Name);
                if (k != null)
                {
                    dataInfos.Add(k);
                }
            }
            // Duplicate names or codes among the static properties make this constructor throw on
            // the first DataInfos access.
            return new LorlatroDataInfoCollection(dataInfos);
        }

        #endregion

    }


    public class WellsiteDataDefinition
    {
        /// <summary>
        /// Fallback used by LoadFromFile for names missing from the file. Its code "9999" and type
        /// string are fixed.
        /// </summary>
        public static WellsiteDataDefinition Default { get; } = new WellsiteDataDefinition("DefaultSiteData", "9999", "This is a default data info",typeof(string));


        public WellsiteDataDefinition(string dataName, string code, string description = "No Description",Type type=null)
        {
            // Name and code must be non-null. A null type falls back to decimal. An explicit null
            // description throws, although an omitted one becomes "No Description".
            DataName = dataName ?? throw new ArgumentNullException(nameof(dataName));
            Code = code ?? throw new ArgumentNullException(nameof(code));
            Type = type ?? typeof(decimal);
            Description = description ?? throw new ArgumentNullException(nameof(description));
        }
        public string DataName { get; private set; }
        public Type Type { get; private set; }
        /// <summary>
        /// 实际上是 WITS 的 Item Code
        /// </summary>
        public string Code { get; private set; }  
        public string Description { get; private set; }


    }
}
