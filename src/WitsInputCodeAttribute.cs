/*
 * Property attributes: a WITS input code, which WitsStringParserDefaultConfig reads to map codes
 * to property names; a WITS output code, as on RealtimeRecordBase's JTH and TIME; and a decimal
 * place count. Both codes must be non-null. The decimal place count is not range-checked.
 */
using System;

namespace Lorlatro.DataAcquisition
{
    [AttributeUsage(AttributeTargets.Property)]
    public class WitsInputCodeAttribute : Attribute
    {
        public WitsInputCodeAttribute(string code)
        {
            // A null code throws, so readers of Code never see null.
            Code = code ?? throw new ArgumentNullException(nameof(code));
        }

        public string Code { get; }
    }
    [AttributeUsage(AttributeTargets.Property)]
    public class WitsOutputCodeAttribute : Attribute
    {
        public WitsOutputCodeAttribute(string code)
        {
            Code = code ?? throw new ArgumentNullException(nameof(code));
        }

        public string Code { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class XbjDecimalPlaceAttribute : Attribute
    {
        public XbjDecimalPlaceAttribute(int decimalPlace)
        {
            this.DecimalPlace = decimalPlace;
        }
        public int DecimalPlace { get; }
    }
}
