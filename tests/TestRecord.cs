/*
 * A minimal record for the tests: Id numbers each record so order and loss can be checked, and
 * DEPTH and HKLD carry the two WITS codes that the config tests expect.
 */
using System;

namespace Lorlatro.DataAcquisition.Tests
{
    public class TestRecord : RealtimeRecordBase
    {
        public TestRecord(string jth, int id) : base(jth, null)
        {
            Id = id;
        }
        public int Id { get; }

        [WitsInputCode("0108")]
        public decimal DEPTH { get; set; }

        [WitsInputCode("0113")]
        public decimal HKLD { get; set; }

        public override string ToDebugString() => JTH + " #" + Id;
        public override string GetSendingString() => ToDebugString();
    }
}
