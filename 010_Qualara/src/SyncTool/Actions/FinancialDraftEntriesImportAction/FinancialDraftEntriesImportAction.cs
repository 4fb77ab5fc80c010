/*
 * Registers the financial draft entries import as an action. It declares the source columns and
 * seven step parameters with defaults. When run, it copies the active step's query and parameter
 * values into FinancialDraftEntriesImportOptions and hands them to FinancialDraftEntriesImport.
 * Comparison is turned off for this action.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.FinancialDraftEntriesImportAction
{
    public class FinancialDraftEntriesImportAction : BaseImportAction
    {
        public override string ActionName { get; } = "Financial draft entries";

        public FinancialDraftEntriesImportAction(ModelController modelController)
            : base("Id", modelController)
        {
            SupportCompare = false;
        }

        public override string GetLocalizedActionName()
        {
            return Resource.ActionFinancialDraftEntries;
        }
        
        protected override List<string> GetNonIdentifierColumns()
        {
            // All columns are listed as non-identifier, including "Id".
            return new[] { "Id", "FinancialDate", "DueDate", "AppendixNo", "AltAppendixNo", "Description", "Amount", "Kind", "AccountNumber",
                "ActorIdentifier", "ContraAccount", "OrganizationalUnit", "VatType", "ClosingEntryKind", "ProductInstance",
                "ProductInstanceEntryKind", "InvoiceIdentifier" }.ToList();
        }

        public override List<string> GetColumnsThatSupportAllowUpdate()
        {
            return new List<string>();
        }

        public override List<ParameterInfo> GetParameters()
        {
            var parameterInfos = base.GetParameters();
            // Defaults are "" for DraftIdentifier, DeleteSource and AutoBook and "false" for the
            // others. Both forms end up as false for the boolean options parsed below with
            // bool.TryParse.
            var parameterDraftIdentifier = new List<ParameterInfo>()
            {
                new() { ParameterName = "DraftIdentifier", ParameterValue = "" },
                new() { ParameterName = "DeleteSource", ParameterValue = "" },
                new() { ParameterName = "AutoBook", ParameterValue = "" },
                new() { ParameterName = "AutoIncAppendixBasedOnAltAppendixNo", ParameterValue = "false" },
                new() { ParameterName = "IgnoreNonFinancialAccounts", ParameterValue = "false" },
                new() { ParameterName = "UseVatTypeFromAccount", ParameterValue = "false" },
                new() { ParameterName = "ResumeInDraft", ParameterValue = "false" }
            };

            return parameterInfos.Union(parameterDraftIdentifier).ToList();
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            var activeStepSettings = Model.Settings.ActiveStepSettings;
            var query = activeStepSettings.Query;

            var importOptions = new FinancialDraftEntriesImportOptions()
            {
                Query = query
            };

            // Parameters are matched by exact name, and unknown names are ignored. If a name
            // appears twice, the later value wins.
            foreach (var parameterInfo in activeStepSettings.Parameters)
            {
                switch (parameterInfo.ParameterName)
                {
                    case "DraftIdentifier":
                        // Copied as given, so an empty value stays empty.
                        importOptions.DraftIdentifier = parameterInfo.ParameterValue;
                        break;
                    case "DeleteSource":
                        // True only when the value parses as a boolean true, case-insensitively:
                        // "True" gives true, while "" or "yes" gives false.
                        importOptions.DeleteSource = ((bool.TryParse(parameterInfo.ParameterValue, out var deleteSource) && deleteSource));
                        break;
                    case "AutoBook":
                        // Parsing is left to the base class helper rather than done inline.
                        importOptions.AutoBook = GetBooleanParameterValue(parameterInfo);
                        break;
                    case "AutoIncAppendixBasedOnAltAppendixNo":
                        importOptions.AutoIncAppendixBasedOnAltAppendixNo = GetBooleanParameterValue(parameterInfo);
                        break;
                    case "IgnoreNonFinancialAccounts":
                        // Parsed like DeleteSource, so any value that is not a boolean true counts
                        // as false.
                        importOptions.IgnoreNonFinancialAccounts = ((bool.TryParse(parameterInfo.ParameterValue, out var ignoreNonFinancialAccounts) && ignoreNonFinancialAccounts));
                        break;
                    case "UseVatTypeFromAccount":
                        importOptions.UseVatTypeFromAccount = GetBooleanParameterValue(parameterInfo);
                        break;
                    case "ResumeInDraft":
                        importOptions.ResumeInDraft = GetBooleanParameterValue(parameterInfo);
                        break;
                }
            }

            var import = new FinancialDraftEntriesImport(_modelController, importOptions);

            import.Process();
        }
    }
}
