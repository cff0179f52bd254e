/*
 * Tests the definition collection and the static definition manager. The collection is expected to
 * find the same instance by name and by code, and to reject any repeated name or code. The manager
 * tests check the two built-in definitions, loading definitions from a JSON file, and a
 * save-then-load round trip. They save the built-ins to a temporary file first and reload that
 * file in finally, so later tests again see the built-ins.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Lorlatro.DataAcquisition.Tests
{
    public class LorlatroDataInfoCollectionTests
    {
        [Fact]
        public void FindsByNameAndCode_AndRefusesARepeatedNameOrCode()
        {
            var depth = new WellsiteDataDefinition("DEPTH", "0108");
            var c = new LorlatroDataInfoCollection(new[] { depth, new WellsiteDataDefinition("HKLD", "0113") });

            Assert.True(c.TryGetDataInfoByName("DEPTH", out var byName));
            Assert.Same(depth, byName);
            Assert.True(c.TryGetDataInfoByCode("0108", out var byCode));
            Assert.Same(depth, byCode);
            // A repeated name is refused even when its code differs; the next line refuses a
            // repeated code under a new name.
            Assert.Throws<ArgumentException>(() => new LorlatroDataInfoCollection(new[] { depth, new WellsiteDataDefinition("DEPTH", "0110") }));
            Assert.Throws<ArgumentException>(() => new LorlatroDataInfoCollection(new[] { depth, new WellsiteDataDefinition("BITDEPTH", "0108") }));
        }
    }

    /// <summary>
    /// 管理器是静态的:它的测试都在这一个类中,并按原样恢复
    /// </summary>
    public class LorlatroDataInfoManagerTests
    {
        [Fact]
        public void BuiltInDefinitions_AreFoundByNameAndCode()
        {
            // Exactly two built-ins are expected: WellName as 0001 of type string, and Time as
            // 0002 of type DateTime. 0108 is not among them.
            Assert.Equal(2, LorlatroDataInfoManager.DataInfos.Count());
            Assert.True(LorlatroDataInfoManager.TryGetDataInfoByName("WellName", out var wellName));
            Assert.Equal(("0001", typeof(string)), (wellName.Code, wellName.Type));
            Assert.True(LorlatroDataInfoManager.TryGetDataInfoByCode("0002", out var time));
            Assert.Equal(("Time", typeof(DateTime)), (time.DataName, time.Type));
            Assert.False(LorlatroDataInfoManager.TryGetDataInfoByCode("0108", out _));
        }

        [Fact]
        public void LoadFromFile_TakesTheFilesDefinitions_AndReadsBackWhatSaveToFileWrites()
        {
            var builtIns = Path.GetTempFileName();
            var custom = Path.GetTempFileName();
            var saved = Path.GetTempFileName();
            Assert.NotEmpty(LorlatroDataInfoManager.DataInfos);
            // The built-ins must be saved before the custom file is loaded, or the finally block
            // would have nothing to restore them from.
            LorlatroDataInfoManager.SaveToFile(builtIns);
            try
            {
                // The file gives WellName a new code, 0101, adds DEPTH with the type name
                // System.Double, and leaves out Time.
                File.WriteAllText(custom, @"[{""DataName"":""WellName"",""Code"":""0101"",""Description"":""Well"",""Type"":""System.String""},
                    {""DataName"":""DEPTH"",""Code"":""0108"",""Description"":""Depth"",""Type"":""System.Double""}]");
                LorlatroDataInfoManager.LoadFromFile(custom);

                Assert.Equal("0101", LorlatroDataInfoManager.WellName.Code);
                // Because the file holds no Time definition, the Time property is expected to be
                // the shared Default instance.
                Assert.Same(WellsiteDataDefinition.Default, LorlatroDataInfoManager.Time);
                Assert.True(LorlatroDataInfoManager.TryGetDataInfoByCode("0108", out var depth));
                // The Type field is read from its full type name, so System.Double becomes
                // typeof(double).
                Assert.Equal(typeof(double), depth.Type);

                var before = LorlatroDataInfoManager.DataInfos.Select(i => (i.DataName, i.Code, i.Description, i.Type)).ToList();
                LorlatroDataInfoManager.SaveToFile(saved);
                LorlatroDataInfoManager.LoadFromFile(saved);
                // Comparing name, code, description and type tuples checks that whatever
                // SaveToFile writes, LoadFromFile reads back unchanged.
                Assert.Equal(before, LorlatroDataInfoManager.DataInfos.Select(i => (i.DataName, i.Code, i.Description, i.Type)));
            }
            finally
            {
                // This runs even when an assertion fails, so the built-in test in this class never
                // sees the custom definitions.
                LorlatroDataInfoManager.LoadFromFile(builtIns);
                File.Delete(builtIns);
                File.Delete(custom);
                File.Delete(saved);
            }
        }
    }
}
