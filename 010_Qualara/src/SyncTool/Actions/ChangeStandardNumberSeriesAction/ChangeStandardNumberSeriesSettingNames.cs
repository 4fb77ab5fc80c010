/*
 * Setting names for changing a number series. Each value comes from nameof, so it is exactly the
 * constant's name, for example "StartNumber".
 */
#nullable enable
using System.Text.Json;
using NLog;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ChangeStandardNumberSeriesAction
{
    public static class ChangeStandardNumberSeriesSettingNames
    {
        public const string NumberSeriesSystemName = nameof(NumberSeriesSystemName);
        public const string StartNumber = nameof(StartNumber);
        public const string EndNumber = nameof(EndNumber);
        public const string CurrentNumber = nameof(CurrentNumber);
        public const string AllowResetCurrentNumber = nameof(AllowResetCurrentNumber);
    }
}
