/*
 * Builds a drilling record with two WITS-coded values and a simulator that fills such records with
 * random numbers. Main runs the simulator until its OnDataAcquired handler has printed three
 * records; the handler then stops acquiring and sets an event, and Main waits on that event before
 * calling Close. Main then prints the code-to-property map taken from the record's WitsInputCode
 * attributes, followed by the current wellsite data definitions.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lorlatro.DataAcquisition;

namespace Lorlatro.DataAcquisition.Example
{
    public class DrillingRecord : RealtimeRecordBase
    {
        public DrillingRecord(string jth, decimal depth, decimal hookLoad) : base(jth, null)
        {
            DEPTH = depth;
            HKLD = hookLoad;
        }

        [WitsInputCode("0108")]
        public decimal DEPTH { get; }

        [WitsInputCode("0113")]
        public decimal HKLD { get; }

        public override string ToDebugString() => $"{JTH} {TIME:HH:mm:ss.fff} 井深={DEPTH} 大钩负荷={HKLD}";
        /// <summary>
        /// Frames one record as CRLF-ended lines between the &amp;&amp; and !! marker lines, each a
        /// four-digit code followed by its value; the decimals are written with the current
        /// culture's ToString.
        /// </summary>
        public override string GetSendingString() => $"&&\r\n0101{JTH}\r\n0108{DEPTH}\r\n0113{HKLD}\r\n!!\r\n";
    }

    /// <summary>
    /// 以随机数模拟一口井的钻井数据
    /// </summary>
    public class DrillingSimulator : AcquirerSimulatorBase<DrillingRecord>
    {
        private readonly Random _random = new Random();
        private decimal _depth = 1500m;

        public DrillingSimulator(string jth) : base(jth, null, 300) { }

        protected override DrillingRecord getNextRecord()
        {
            // NextDouble lies in [0, 1), so after rounding each step adds 0.00 to 1.00 and depth
            // never falls; e.g. 0.4567 adds 0.46, taking the start value to 1500.46.
            _depth += Math.Round((decimal)_random.NextDouble(), 2);
            // Hook load is 800 plus up to 100, rounded to one place, so it lies between 800.0 and
            // 900.0.
            return new DrillingRecord(_jth, _depth, Math.Round(800m + (decimal)_random.NextDouble() * 100m, 1));
        }
    }

    public static class Program
    {
        public static async Task Main()
        {
            var simulator = new DrillingSimulator("LX-1");
            var count = 0;
            var done = new ManualResetEventSlim();
            simulator.OnAcquiringTimeOut += () => Console.WriteLine("采集超时");
            simulator.OnDataAcquired += r =>
            {
                Console.WriteLine(r.ToDebugString());
                // Any record that still arrives after the stop pushes count past 3, so the stop
                // and Set run only once.
                if (++count == 3)
                {
                    simulator.StopAcquiring();
                    done.Set();
                }
            };
            await simulator.StartAcquiringAsync();
            done.Wait();
            simulator.Close();

            Console.WriteLine("WITS 代码 -> 属性:");
            foreach (var i in new WitsStringParserDefaultConfig<DrillingRecord>().GetWitsCode_NameDict())
            {
                Console.WriteLine($"  {i.Key} -> {i.Value}");
            }
            Console.WriteLine("井场数据定义:");
            foreach (var i in LorlatroDataInfoManager.DataInfos)
            {
                Console.WriteLine($"  {i.Code} {i.DataName} {i.Type.Name} {i.Description}");
            }
        }
    }
}
