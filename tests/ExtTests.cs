/*
 * Tests the dictionary and attribute helpers. AddOrUpdate returns true when it adds a key and
 * false when it overwrites one, and GetValueAnyway returns the given fallback for a missing key.
 * GetAttrValue reads a value from a property's attribute, throws when the attribute is missing and
 * no fallback is given, and returns the fallback when one is. GetAttrValueNullable returns null
 * when the attribute is missing.
 */
using System;
using System.Collections.Generic;
using Lorlatro.DataAcquisition;
using Xunit;

namespace Lorlatro.DataAcquisition.Tests
{
    public class ExtTests
    {
        private class Sample
        {
            /// <summary>
            /// Only this property carries the attribute, so Plain is the case where the attribute
            /// is missing.
            /// </summary>
            [WitsInputCode("0108")]
            public decimal Marked { get; set; }
            public decimal Plain { get; set; }
        }

        [Fact]
        public void AddOrUpdate_TellsAddFromUpdate_AndGetValueAnywayFallsBack()
        {
            var dict = new Dictionary<string, int>();

            Assert.True(dict.AddOrUpdate("a", 1));
            Assert.False(dict.AddOrUpdate("a", 2));
            Assert.Equal(2, dict.GetValueAnyway("a", -1));
            Assert.Equal(-1, dict.GetValueAnyway("b", -1));
        }

        [Fact]
        public void GetAttrValue_ReadsTheAttribute_ThrowsOrDefaultsWhenMissing()
        {
            var marked = typeof(Sample).GetProperty(nameof(Sample.Marked));
            var plain = typeof(Sample).GetProperty(nameof(Sample.Plain));

            Assert.Equal("0108", marked.GetAttrValue<WitsInputCodeAttribute, string>(w => w.Code));
            Assert.Throws<InvalidOperationException>(() => plain.GetAttrValue<WitsInputCodeAttribute, string>(w => w.Code));
            Assert.Equal("none", plain.GetAttrValue<WitsInputCodeAttribute, string>(w => w.Code, "none"));
            Assert.Null(plain.GetAttrValueNullable<WitsInputCodeAttribute, string>(w => w.Code));
        }
    }
}
