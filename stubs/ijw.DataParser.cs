// Stand-in for the maker's ijw.DataParser library, which can't be had here: only the members that src/ calls.
using ijw.Next.Log;

namespace ijw.DataParser
{
    public abstract class RawDataParserBase<TRaw, TParsed>
    {
        protected readonly ILogger _logger;

        protected RawDataParserBase(ILogger logger)
        {
            _logger = logger;
        }

        public abstract TParsed Parse(TRaw raw);
    }
}
