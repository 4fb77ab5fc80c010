/*
 * Three parameter names, written as literal strings equal to their constant names: a URL, an
 * expected response and a timeout in seconds.
 */
#nullable enable
using NLog;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.CheckUrlAction
{
    public static class CheckUrlActionParameterNames
    {
        public const string Url = "Url";
        public const string ExpectedResponse = "ExpectedResponse";
        public const string TimeoutSeconds = "TimeoutSeconds";
    }
}
