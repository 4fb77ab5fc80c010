/*
 * Immutable pairing of a log level with its message text, both fixed by the constructor.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Logging;

[PublicModel]
public class LogMessage
{
    public LogMessage(LogLevel logLevel, string message)
    {
        LogLevel = logLevel;
        Message = message;
    }

    public LogLevel LogLevel { get; }
    public string Message { get; }
}
