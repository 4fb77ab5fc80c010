using Qualara.PointOfSale.OfflinePos.Store;
using Microsoft.Extensions.Logging;

namespace Qualara.PointOfSale.OfflinePos.App;

/// <summary>
/// Writes logged errors that carry an exception into the device's <see cref="CrashLog"/>, so the
/// sync service sends them to the server with the next device log.
/// </summary>
public sealed class CrashLogLoggerProvider(CrashLog crashes) : ILoggerProvider
{
    public ILogger CreateLogger(string categoryName) => new Logger(crashes, categoryName);

    public void Dispose()
    {
    }

    private sealed class Logger(CrashLog crashes, string category) : ILogger
    {
        public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;

        public bool IsEnabled(LogLevel logLevel) => logLevel >= LogLevel.Error;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            if (IsEnabled(logLevel) && exception is not null)
                crashes.Record(exception, category + ": " + formatter(state, exception));
        }
    }
}
