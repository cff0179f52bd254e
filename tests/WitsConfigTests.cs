/*
 * Tests the two ways a parser config builds its WITS code to property name dictionary. The default
 * config reads each WitsInputCode attribute of the record. The typed config reads its string
 * properties, each holding semicolon-separated codes, and also includes JTH, DATE and TIME entries
 * that TypedConfig does not declare. A JSON file loaded into a typed config replaces the values it
 * names.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Lorlatro.DataAcquisition.Tests
{
    public class WitsConfigTests
    {
        public class TypedConfig : WitsStringParserTypedConfigBase<TypedConfig>
        {
            /// <summary>
            /// Two codes split at the semicolon both map to DEPTH. HKLD also names 0122, but the
            /// expected dictionary keeps DEPTH for that code, and the empty WOB adds no entry.
            /// </summary>
            public string DEPTH { get; set; } = "0121;0122";
            public string HKLD { get; set; } = "0122";
            public string WOB { get; set; } = "";
        }

        [Fact]
        public void DefaultConfig_MapsEachWitsInputCodeToItsProperty()
        {
            var expected = new Dictionary<string, string> { { "0108", "DEPTH" }, { "0113", "HKLD" } };
            Assert.Equal(expected, new WitsStringParserDefaultConfig<TestRecord>().GetWitsCode_NameDict());
        }

        [Fact]
        public void TypedConfig_MapsEachCodeOfEachValue_FirstPropertyKeepsACode()
        {
            var expected = new Dictionary<string, string>
            {
                { "0801", "JTH" }, { "0805", "DATE" }, { "0806", "TIME" }, { "0121", "DEPTH" }, { "0122", "DEPTH" }
            };
            Assert.Equal(expected, new TypedConfig().GetWitsCode_NameDict());
        }

        [Fact]
        public void TypedConfig_LoadFromFile_SetsTheFilesValues()
        {
            var file = Path.GetTempFileName();
            // The file moves DEPTH to 0130 and gives WOB 0116 but leaves HKLD at its default, so
            // 0122 now maps to HKLD and 0121 is gone.
            File.WriteAllText(file, @"{""DEPTH"":""0130"",""WOB"":""0116""}");
            var config = new TypedConfig();
            config.LoadFromFile(file);
            File.Delete(file);

            var dict = config.GetWitsCode_NameDict();
            Assert.Equal(("DEPTH", "HKLD", "WOB"), (dict["0130"], dict["0122"], dict["0116"]));
            Assert.False(dict.ContainsKey("0121"));
        }
    }
}
