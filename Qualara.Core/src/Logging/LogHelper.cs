using NLog;

namespace Qualara.Core.Logging
{
    /// <summary>
    /// The process's generic NLog logger, for callers that check the level before they build an expensive message.
    /// </summary>
    public static class LogHelper
    {
        /// <summary>The logger <see cref="NLog.NlogLogger"/> writes to by default.</summary>
        public static Logger Log { get; } = LogManager.GetLogger("Generic logger");
    }
}
