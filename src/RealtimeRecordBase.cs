/*
 * Base for realtime records: a required JTH, a TIME that defaults to construction time, and an
 * AcquiredTime stamp. Attributes give the WITS output codes and display names, and subclasses
 * supply the debug and sending strings.
 */
using ijw.DataAcquisition;
using ijw.Next;
using ijw.Next.Reflection;
using System;


namespace Lorlatro.DataAcquisition
{
    public abstract class RealtimeRecordBase : IRealtimeRecord
    {
        public RealtimeRecordBase(string jth, DateTime? time)
        {
            this.JTH = jth ?? throw new ArgumentNullException(nameof(jth));
            // A null time uses the clock. TIME and AcquiredTime then come from separate
            // DateTime.Now reads, so they are close but not guaranteed equal.
            this.TIME = time ?? DateTime.Now;
        }
        [DataIndex(0), DataName("井筒号"), RealtimeMonitorControlDisplay(false), DebugStringDisplayName("井筒号")]
        [WitsOutputCode("0101")]
        public string JTH { get; }

        [DataIndex(0), DataName("采集时间"), DebugStringDisplayName("采集时间")]
        [WitsOutputCode("0106")]
        public DateTime TIME { get; }

        public DateTime AcquiredTime { get; } = DateTime.Now;

        public abstract string ToDebugString();
        public abstract string GetSendingString();

  
    }
}
