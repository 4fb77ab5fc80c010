/*
 * Three parameter names as literal strings equal to their constant names: a source URL, an output
 * file and a timeout in seconds.
 */
#nullable enable
using NLog;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.DownloadUrlAction
{
    public static class DownloadUrlActionParameterNames
    {
        public const string Url = "Url";
        public const string OutputFile = "OutputFile";
        public const string TimeoutSeconds = "TimeoutSeconds";
    }
}
