/*
 * Polling acquirers. SimpleAcquirerBase<TRecord> starts a background loop that calls getRecord,
 * raises the data event for non-null records and sleeps Interval milliseconds. StopAcquiring ends
 * the loop, and Close also blocks any later start. Each start takes a new generation number from
 * _run, so an old loop still sleeping after a quick stop-and-start exits instead of running
 * alongside the new one. The simulator variants occasionally raise a timeout before returning
 * getNextRecord, and the config variants only store a Config. Non-generic subclasses fix TRecord
 * to IRealtimeRecord.
 */
using ijw.DataAcquisition;
using ijw.Next;
using ijw.Next.AppConfig;
using ijw.Next.Log;
using ijw.Next.Threading.Tasks;
using System;
using System.Threading.Tasks;

namespace Lorlatro.DataAcquisition
{

    public abstract class SimpleAcquirerBase<TRecord> : RealtimeAcquirerBase<TRecord>
         where TRecord : IRealtimeRecord
    {
        protected readonly string _jth;



        public SimpleAcquirerBase(string jTH, ILogger logger = null, int interval = 3000) : base(logger)
        {
            _jth = jTH;
            Interval = interval;
        }
        protected abstract TRecord getRecord();

        private volatile bool _running;
        /// <summary>
        /// Generation counter. A loop keeps running only while its captured value still equals this
        /// field.
        /// </summary>
        private volatile int _run;
        private volatile bool _closed = false;

        /// <summary>
        /// The body has no await, so the returned Task completes once the loop is handed to
        /// TaskHelper.Run, not when acquiring ends.
        /// </summary>
        public override async Task StartAcquiringAsync()
        {
            // Starting while already running is a silent no-op.
            if (_running)
            {
                return;
            }

            if (_closed)
            {
                throw new InvalidOperationException("Cannot start acquiring since it is closed.");
            }
            _running = true;
            // Example: start (run 1), stop, start (run 2). The first loop wakes with _running true
            // again, but 1 != 2, so it exits.
            var run = ++_run;
            _logger?.WriteInfo(" " + AcquirerName + " started ");
            TaskHelper.Run(() =>
            {
                while (_running && run == _run)
                {
                    var record = default(TRecord);
                    // A throwing getRecord is only logged. The record stays default, the null
                    // branch traces it, and the loop sleeps and retries.
                    try
                    {
                        record = getRecord();
                    }
                    catch (Exception ex)
                    {
                        _logger?.WriteInfo(" " + AcquirerName + " acquiring failed: " + ex.Message);
                    }
                    // Checked again after getRecord, which may be slow, so a stop during it
                    // suppresses the event.
                    if (!_running || run != _run) return;
                    if (record != null)
                    {
                        raiseOnDataAcquired(record);
                    }
                    else
                    {
                        _logger?.WriteTrace(" acquired null ");
                    }
                    if (!_running || run != _run) return;
                    // Blocks the loop's thread, so a stop takes effect after at most one Interval.
                    System.Threading.Thread.Sleep(Interval);
                }
            });
        }

        public override void StopAcquiring()
        {
            _running = false;
            _logger?.WriteInfo(" " + AcquirerName + " stopped ");
        }

        public override void Close()
        {
            StopAcquiring();
            _closed = true;
            _logger?.WriteInfo(" " + AcquirerName + " closed ");
        }

        /// <summary>
        /// Set once in the constructor: 3000 ms by default, 5000 ms for the simulators.
        /// </summary>
        public int Interval { get; }
    }

    public abstract class SimpleAcquirerBase : SimpleAcquirerBase<IRealtimeRecord>
    {
        /// <summary>
        /// Always polls every 3000 ms.
        /// </summary>
        public SimpleAcquirerBase(string jth, ILogger logger = null) : base(jth, logger, 3000) { }




    }

    public abstract class SimpleAcquirerBaseWithConfig<TRecord, TConfig> : SimpleAcquirerBase<TRecord>

    where TRecord : IRealtimeRecord
    where TConfig : Config
    {
        protected readonly TConfig _config;

        /// <summary>
        /// The config is stored unchecked and may be null.
        /// </summary>
        public SimpleAcquirerBaseWithConfig(string jTH, TConfig config, ILogger logger = null) : base(jTH, logger, 3000)
        => _config = config;
    }

    public abstract class SimpleAcquirerBaseWithConfig<TConfig> : SimpleAcquirerBaseWithConfig<IRealtimeRecord, TConfig>
        where TConfig : Config
    {
        public SimpleAcquirerBaseWithConfig(string jth, TConfig config, ILogger logger = null) : base(jth, config, logger)
        {

        }


    }


    abstract public class AcquirerSimulatorBase<TRecord> : SimpleAcquirerBase<TRecord>
         where TRecord : IRealtimeRecord
    {
        protected abstract TRecord getNextRecord();
        public AcquirerSimulatorBase(string jTH, ILogger logger, int interval = 5000) : base(jTH, logger, interval)
        {

        }

        private readonly Random _random = new Random();

        protected override TRecord getRecord()
        {
            // True on roughly 5% of polls. The extra sleep plus the loop's own sleep means about
            // two Intervals pass before the next record, for example about 10 s with the 5000 ms
            // default. A record is still returned.
            if (_random.NextDouble() > 0.95)
            {
                raiseOnAcquiringTimeOut();
                System.Threading.Thread.Sleep(Interval);
            }

            return getNextRecord();
        }
    }

    abstract public class AcquirerSimulatorBase : AcquirerSimulatorBase<IRealtimeRecord>
    {
        public AcquirerSimulatorBase(string jTH, ILogger logger, int interval = 5000) : base(jTH, logger, interval)
        { }

    }

    public abstract class AcquirerSimulatorBaseWithConfig<TRecord, TConfig> : AcquirerSimulatorBase<TRecord>
        where TRecord : IRealtimeRecord
        where TConfig :Config
    {
        protected readonly TConfig _config;

        /// <summary>
        /// The simulator interval is fixed at 5000 ms here.
        /// </summary>
        public AcquirerSimulatorBaseWithConfig(string jTH, TConfig config, ILogger logger) : base(jTH, logger, 5000)
        {
            _config = config;
        }


    }
    public abstract class AcquirerSimulatorBaseWithConfig<TConfig> : AcquirerSimulatorBaseWithConfig<IRealtimeRecord, TConfig>
        where TConfig : Config
    {
        public AcquirerSimulatorBaseWithConfig(string jTH, TConfig config, ILogger logger) : base(jTH, config, logger)
        {
        }
    }
}
