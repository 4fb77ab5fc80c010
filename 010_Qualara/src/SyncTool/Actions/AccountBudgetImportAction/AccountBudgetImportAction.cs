/*
 * Exposes the account budget import as a configurable sync action. It declares
 * AccountBudgetNumber... the AccountNumber identifier column, twelve AmountNN value columns and
 * twelve StartDateOfPeriodNN parameters, all matched by name in AccountBudgetImport.
 * ProcessInternal runs the base processing, wraps the active step's query in
 * FinancialDraftEntriesImportOptions and runs an AccountBudgetImport.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Actions.FinancialDraftEntriesImportAction;
using System.Linq.Expressions;

namespace Qualara.SyncTool.Actions.AccountBudgetImportAction
{
    public class AccountBudgetImportAction : BaseImportAction
    {
        public override string ActionName { get; } = "Account budget";
        /// <summary>
        /// The identifier column name passed to the base is the ExternalAccountBudget field name,
        /// which matches the reader column read in GetSourceList.
        /// </summary>
        public AccountBudgetImportAction(ModelController modelController) : base(nameof(ExternalAccountBudget.AccountNumber), modelController)
        {
            // Compare support is switched on here; the import itself implements
            // GetModificationInfo to supply the per-slot comparisons.
            SupportCompare = true;
        }

        public override string GetLocalizedActionName()
        {
            return Properties.Resource.ActionAcountBudgetImportAction;
        }

        protected override List<string> GetIdentifierColumns()
        {
            return new[]
            {
                nameof(ExternalAccountBudget.AccountNumber),
            }.ToList();
        }

        /// <summary>
        /// These twelve names must match the reader columns and the field names used in
        /// AccountBudgetImport's comparisons and updates.
        /// </summary>
        protected override List<string> GetNonIdentifierColumns()
        {
            return new[]
            {
                "Amount01",
                "Amount02",
                "Amount03",
                "Amount04",
                "Amount05",
                "Amount06",
                "Amount07",
                "Amount08",
                "Amount09",
                "Amount10",
                "Amount11",
                "Amount12",
            }.ToList();
        }

        /// <summary>
        /// Each name must match exactly the string AccountBudgetImport.Init reads, or that slot's
        /// date stays null and its amount is never written.
        /// </summary>
        public override List<ParameterInfo> GetParameters()
        {
            var list = base.GetParameters();

            list.Add(new ParameterInfo
            {
                ParameterName = "StartDateOfPeriod01",
            });

            list.Add(new ParameterInfo
            {
                ParameterName = "StartDateOfPeriod02",
            });

            list.Add(new ParameterInfo
            {
                ParameterName = "StartDateOfPeriod03",
            });

            list.Add(new ParameterInfo
            {
                ParameterName = "StartDateOfPeriod04",
            });

            list.Add(new ParameterInfo
            {
                ParameterName = "StartDateOfPeriod05",
            });

            list.Add(new ParameterInfo
            {
                ParameterName = "StartDateOfPeriod06",
            });

            list.Add(new ParameterInfo
            {
                ParameterName = "StartDateOfPeriod07",
            });

            list.Add(new ParameterInfo
            {
                ParameterName = "StartDateOfPeriod08",
            });

            list.Add(new ParameterInfo
            {
                ParameterName = "StartDateOfPeriod09",
            });

            list.Add(new ParameterInfo
            {
                ParameterName = "StartDateOfPeriod10",
            });

            list.Add(new ParameterInfo
            {
                ParameterName = "StartDateOfPeriod11",
            });

            list.Add(new ParameterInfo
            {
                ParameterName = "StartDateOfPeriod12",
            });
            
            return list;
        }

        /// <summary>
        /// No column is listed as supporting allow-update.
        /// </summary>
        public override List<string> GetColumnsThatSupportAllowUpdate()
        {
            return new List<string> ()
            {
            };
        }

        protected override void ProcessInternal(CancellationToken cancellationToken = default)
        {
            base.ProcessInternal(cancellationToken);

            // Only the query is copied into the options; the options type is the one shared with
            // the financial draft entries import.
            var query = Model.Settings.ActiveStepSettings.Query;
            var options = new FinancialDraftEntriesImportOptions
            {
                Query = query,
            };
            
            // The cancellation token is not passed on, so the import's Process call runs without
            // it.
            var import = new AccountBudgetImport(_modelController, options);
            import.Process();

        }
    }
}
