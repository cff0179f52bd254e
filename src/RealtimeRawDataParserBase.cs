/*
 * Abstract base for realtime parsers that turn TRaw into an IRealtimeRecord-constrained TParsed.
 * On top of RawDataParserBase it only requires and stores a jth string for subclasses.
 */
using ijw.DataAcquisition;
using ijw.DataParser;
using ijw.Next.Log;
using System;

namespace Lorlatro.DataAcquisition
{
    /// <summary>
    /// 作为实时数据采集(非录井数据采集)的数据解析基类
    /// </summary>
    public abstract class RealtimeRawDataParserBase<TRaw, TParsed> : RawDataParserBase<TRaw, TParsed>, IRealtimeDataParser<TRaw, TParsed>
      where TParsed : IRealtimeRecord

    {
        protected readonly string _jth;
        /// <summary>
        /// A null jth throws. The logger is optional and is handed to the base.
        /// </summary>
        protected RealtimeRawDataParserBase(string jth, ILogger logger = null) : base(logger)
        { _jth = jth ?? throw new ArgumentNullException(nameof(jth)); }

    }
}
