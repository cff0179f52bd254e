/*
 * Tests the acquirer, simulator and parser base classes through small subclasses. One test drives
 * an acquirer whose reads give a record, then null, then an exception, then more records. It
 * expects the null read and the failed read to be skipped, the records to keep their order across
 * a restart, the restarted loop to raise records on one thread, and Close to block any further
 * start. A second test expects the simulator to raise time-outs now and then without losing a
 * record. A third expects records and parsers to carry a well number that is not null.
 */
using ijw.DataAcquisition;
using ijw.Next.Log;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Lorlatro.DataAcquisition.Tests
{
    public class AcquirerTests
    {
        private class TraceLogger : ILogger
        {
            /// <summary>
            /// A concurrent queue lets the acquiring thread enqueue traces while the test thread
            /// reads them.
            /// </summary>
            public readonly ConcurrentQueue<string> Traces = new ConcurrentQueue<string>();
            public void WriteInfo(string message) { }
            public void WriteTrace(string message) => Traces.Enqueue(message);
        }

        /// <summary>
        /// 第二次采集得到 null，第三次采集出错
        /// </summary>
        private class TestAcquirer : SimpleAcquirerBase<TestRecord>
        {
            private int _calls;
            public TestAcquirer(ILogger logger) : base("J1", logger, 100) { }
            /// <summary>
            /// The call count drives the sequence: call 1 gives record 1, call 2 gives null, call 3
            /// throws, and each later call gives a record whose Id equals the call count. This is
            /// why Ids 2 and 3 never appear.
            /// </summary>
            protected override TestRecord getRecord() => ++_calls == 2 ? null
                : _calls == 3 ? throw new TimeoutException() : new TestRecord(_jth, _calls);
        }

        private class TestSimulator : AcquirerSimulatorBase<TestRecord>
        {
            public int Made;
            public TestSimulator() : base("J1", null, 1) { }
            protected override TestRecord getNextRecord() => new TestRecord(_jth, ++Made);
        }

        private class TestParser : RealtimeRawDataParserBase<string, TestRecord>
        {
            public TestParser(string jth) : base(jth) { }
            public override TestRecord Parse(string raw) => new TestRecord(_jth, int.Parse(raw));
        }

        [Fact]
        public async Task SimpleAcquirer_RaisesEachRecordInOrder_SkipsNullAndFailure_RestartsStopsAndCloses()
        {
            var logger = new TraceLogger();
            var acquirer = new TestAcquirer(logger);
            var ids = new List<int>();
            var threads = new List<int>();
            acquirer.OnDataAcquired += r =>
            {
                // The handler runs on the acquiring thread while the test thread polls the count,
                // so both sides take the same lock.
                lock (ids)
                {
                    ids.Add(r.Id);
                    threads.Add(Environment.CurrentManagedThreadId);
                    // Stopping from inside the handler at the eighth record lets the test check,
                    // further down, that no ninth record follows within 500 ms.
                    if (ids.Count == 8) acquirer.StopAcquiring();
                }
            };
            await acquirer.StartAcquiringAsync();

            // 旧循环休眠时重新开始
            Assert.True(SpinWait.SpinUntil(() => { lock (ids) return ids.Count >= 2; }, 30000));
            acquirer.StopAcquiring();
            await acquirer.StartAcquiringAsync();
            int restartedAt;
            // Every record raised after this index belongs to the restarted loop, and the thread
            // check below looks only at those.
            lock (ids) restartedAt = ids.Count;

            Assert.True(SpinWait.SpinUntil(() => { lock (ids) return ids.Count >= 8; }, 30000));
            Assert.False(SpinWait.SpinUntil(() => { lock (ids) return ids.Count > 8; }, 500));
            // The same instance keeps its call count across the restart, so the Ids run on from
            // where they stopped instead of starting again at 1.
            Assert.Equal(new[] { 1, 4, 5, 6, 7, 8, 9, 10 }, ids);
            Assert.Single(threads.Skip(restartedAt).Distinct());
            Assert.Contains(" acquired null ", logger.Traces);

            acquirer.Close();
            // Once Close has run, starting again is expected to throw InvalidOperationException.
            await Assert.ThrowsAsync<InvalidOperationException>(acquirer.StartAcquiringAsync);
        }

        [Fact]
        public async Task Simulator_RaisesTimeOutsNowAndThen_AndStillEveryRecord()
        {
            var simulator = new TestSimulator();
            var ids = new List<int>();
            var timeOuts = 0;
            var done = new ManualResetEventSlim();
            simulator.OnAcquiringTimeOut += () => timeOuts++;
            simulator.OnDataAcquired += r =>
            {
                ids.Add(r.Id);
                // The test stops only when 300 records have arrived and at least one time-out has
                // been raised, so it fails by reaching the 60-second wait unless a time-out
                // occurs.
                if (ids.Count >= 300 && timeOuts > 0)
                {
                    simulator.StopAcquiring();
                    done.Set();
                }
            };
            await simulator.StartAcquiringAsync();

            Assert.True(done.Wait(60000));
            // The Ids must equal 1 to Made exactly, so every record the simulator made was raised
            // once, in order, even around time-outs.
            Assert.Equal(Enumerable.Range(1, simulator.Made), ids);
        }

        [Fact]
        public void RecordAndParser_AreBoundToANonNullWellNumber()
        {
            IRealtimeDataParser<string, TestRecord> parser = new TestParser("J1");
            // The record the parser builds takes the parser's own well number, not one read from
            // the raw text.
            Assert.Equal("J1", parser.Parse("7").JTH);
            Assert.Throws<ArgumentNullException>(() => new TestRecord(null, 1));
            Assert.Throws<ArgumentNullException>(() => new TestParser(null));
        }
    }
}
