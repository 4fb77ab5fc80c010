/*
 * A single-method contract: Download takes no arguments and returns a string.
 */
#nullable enable
using NLog;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.FtpDownloadAction
{
    public interface IDownloadFromFtp
    {
        string Download();
    }
}
