namespace Qualara.Core.Contract.Logging;

public interface ILog
{
    void Info(string message, LoggingBehaviour loggingBehaviour = LoggingBehaviour.Default);

    void Warn(string message);

    void Error(string message);

    void Performance(string message);

    void Diagnostic(string message);

    void Debug(string message);

    void Sql(string message);
}

/// <summary>
/// A logger named after T.
/// </summary>
public interface ILog<T> : ILog
{
}

/// <summary>
/// Default and Normal are one value, so both loggers treat a call without a behaviour alike.
/// </summary>
public enum LoggingBehaviour
{
    Normal = 0,
    Default = Normal,
    Reduced,
    DoNotDisplayToConsole,
    ScopeNameDisabled,
    IncludeAll
}

public enum LogLevel
{
    Trace,
    Debug,
    Info,
    Warn,
    Error
}
