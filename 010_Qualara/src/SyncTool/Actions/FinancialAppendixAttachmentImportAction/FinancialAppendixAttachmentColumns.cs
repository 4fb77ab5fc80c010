/*
 * Column names for attaching files to financial appendices, as literal strings equal to their
 * constant names. AltAppendixNumber is a second appendix number column beside AppendixNumber.
 */
#nullable enable
using NLog;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.FinancialAppendixAttachmentImportAction;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.FinancialAppendixAttachmentImportAction
{
    public static class FinancialAppendixAttachmentColumns
    {
        public const string AppendixNumber = "AppendixNumber";
        public const string AltAppendixNumber = "AltAppendixNumber";
        public const string AttachmentFilePath = "AttachmentFilePath";
        public const string AttachmentName = "AttachmentName";
    }
}
