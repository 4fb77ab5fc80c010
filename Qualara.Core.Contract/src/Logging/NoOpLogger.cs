/*
 * ILog implementation whose methods all do nothing and discard every message; the generic variant
 * satisfies ILog<T> with the same empty behaviour.
 */
namespace Qualara.Core.Contract.Logging;

public class NoOpLogger : ILog
{
    public void Info(string message, LoggingBehaviour loggingBehaviour = LoggingBehaviour.Default)
    {
        
    }

    public void Warn(string message)
    {
    }

    public void Error(string message)
    {
    }

    public void Performance(string message)
    {
    }

    public void Diagnostic(string message)
    {
    }

    public void Debug(string message)
    {
    }

    public void Sql(string message)
    {
    }
}

public class NoOpLogger<T> : NoOpLogger, ILog<T>
{
}
