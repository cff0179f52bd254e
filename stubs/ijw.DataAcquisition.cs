// Stand-in for the maker's ijw.DataAcquisition library, which can't be had here: only the members that src/ calls.
using ijw.Next.Log;
using System;
using System.Threading.Tasks;

namespace ijw.DataAcquisition
{
    public interface IRealtimeRecord
    {
        string ToDebugString();
        string GetSendingString();
    }

    public interface IRealtimeDataParser<TRaw, TParsed>
    {
        TParsed Parse(TRaw raw);
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class DataIndexAttribute : Attribute
    {
        public DataIndexAttribute(int index) => Index = index;
        public int Index { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class DataNameAttribute : Attribute
    {
        public DataNameAttribute(string name) => Name = name;
        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class RealtimeMonitorControlDisplayAttribute : Attribute
    {
        public RealtimeMonitorControlDisplayAttribute(bool display) => Display = display;
        public bool Display { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class DebugStringDisplayNameAttribute : Attribute
    {
        public DebugStringDisplayNameAttribute(string displayName) => DisplayName = displayName;
        public string DisplayName { get; }
    }

    public abstract class RealtimeAcquirerBase<TRecord> where TRecord : IRealtimeRecord
    {
        protected readonly ILogger _logger;

        protected RealtimeAcquirerBase(ILogger logger)
        {
            _logger = logger;
        }

        public string AcquirerName => GetType().Name;

        public event Action<TRecord> OnDataAcquired;
        public event Action OnAcquiringTimeOut;

        protected void raiseOnDataAcquired(TRecord record) => OnDataAcquired?.Invoke(record);
        protected void raiseOnAcquiringTimeOut() => OnAcquiringTimeOut?.Invoke();

        public abstract Task StartAcquiringAsync();
        public abstract void StopAcquiring();
        public abstract void Close();
    }
}
