/*
 * Registers the financial appendix attachment import as an action. It declares which columns
 * identify a row and which carry data, and when run it passes the active step's query to
 * FinancialAppendixAttachmentImport. The two identifier columns match the "number#name" key the
 * import builds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;

namespace Qualara.SyncTool.Actions.FinancialAppendixAttachmentImportAction
{
    public class FinancialAppendixAttachmentImportAction : BaseImportAction
    {
        public override string ActionName { get; } = "Financial appendix attachment";

        public FinancialAppendixAttachmentImportAction(ModelController modelController)
            : base("Id", modelController) {}

        public override string GetLocalizedActionName()
        {
            return Resource.ActionFinancialAppendixAttachment;
        }

        protected override List<string> GetIdentifierColumns()
        {
            // The base columns are extended, so the key covers the appendix number and attachment
            // name.
            var result = base.GetIdentifierColumns();
            result.Add("AltAppendixNumber");
            result.Add("AttachmentName");

            return result;
        }

        protected override List<string> GetNonIdentifierColumns()
        {
            // The file path is read but not part of the key.
            return new[] { "AttachmentFilePath" }.ToList();
        }

        public override List<string> GetColumnsThatSupportAllowUpdate()
        {
            // An empty list: no column can be marked for updating, matching the import's lack of
            // update support.
            return new List<string>();
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            // The base step runs first, before the query is read from the active step settings.
            base.ProcessInternal(cancellationToken);

            var query = Model.Settings.ActiveStepSettings.Query;
            var importOptions = new BaseOleDbImportOptions()
            {
                Query = query
            };

            var import = new FinancialAppendixAttachmentImport(_modelController, importOptions);

            import.Process();
        }
    }
}
