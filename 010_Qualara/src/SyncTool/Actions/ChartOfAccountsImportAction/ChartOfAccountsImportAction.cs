/*
 * Runs the chart-of-accounts step as four imports that share one options object: text (heading)
 * accounts, financial accounts, interval accounts and sum-from accounts, processed in that fixed
 * order. ProcessInternal reads the active step's query and parameters and can call the financial
 * import's DeleteAllAccounts first. It then fills the shared options from the step parameters and
 * sets a localized sub-step name before each import, so progress shows which group is running.
 */
namespace Qualara.SyncTool.Actions.ChartOfAccountsImportAction
{
    using Qualara.SyncTool.Actions.BaseClasses;
    using Qualara.SyncTool.Common;
    using Qualara.SyncTool.Sync.BaseClasses;
    using NLog;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    public class ChartOfAccountsImportAction : BaseImportAction
    {
        public override string ActionName { get; } = "Chart of accounts";

        /// <summary>
        /// Source column names; AccountNumber is also passed to the base class as the identifier
        /// column.
        /// </summary>
        public const string AccountNumber = "AccountNumber";
        public const string AccountKind = "AccountKind";
        public const string FromAccountNumber = "FromAccountNumber";
        public const string ToAccountNumber = "ToAccountNumber";
        public const string ClosingAccountNumber = "ClosingAccountNumber";
        public const string DisplayName = "DisplayName";
        public const string Description = "Description";
        public const string VatType = "VatType";
        public const string ShowMovementsInDrafts = "ShowMovementsInDrafts";
        public const string IsEnabled = "IsEnabled";
        public const string IsEnabledForManualEntries = "IsEnabledForManualEntries";
        public const string StandardAccountNumber = "StandardAccountNumber";
        public const string SuppressVatIfContraAccount = "SuppressVatIfContraAccount";
        public const string BookingMode = "BookingMode";

        public ChartOfAccountsImportAction(ModelController modelController)
            : base(AccountNumber, modelController)
        {
        }

        public override string GetLocalizedActionName()
        {
            return Properties.Resource.ActionChartOfAccounts;
        }

        /// <summary>
        /// Lists every expected column, including the identifier AccountNumber.
        /// </summary>
        protected override List<string> GetNonIdentifierColumns()
        {
            return new[] {
                AccountNumber,
                AccountKind,
                FromAccountNumber,
                ToAccountNumber,
                ClosingAccountNumber,
                DisplayName,
                Description,
                VatType,
                ShowMovementsInDrafts,
                IsEnabledForManualEntries,
                IsEnabled,
                StandardAccountNumber,
                SuppressVatIfContraAccount,
                BookingMode}.ToList();
        }

        /// <summary>
        /// Default step parameters. The kind values here are the strings GetAccountKind compares
        /// rows against, so a source that uses other words needs these values changed.
        /// </summary>
        public override List<ParameterInfo> GetParameters()
        {
            return new[] {
                new ParameterInfo(){ ParameterName = "AllowCreate" , ParameterValue="true"},
                new ParameterInfo(){ ParameterName = "AllowUpdate" , ParameterValue="true"},
                new ParameterInfo(){ ParameterName = "ProfitAndLossAccountKind" , ParameterValue="Operation"},
                new ParameterInfo(){ ParameterName = "BalanceSheetAccountKind" , ParameterValue="Status"},
                new ParameterInfo(){ ParameterName = "TextAccountKind" , ParameterValue="Text"},
                new ParameterInfo(){ ParameterName = "IntervalAccountType" , ParameterValue="Interval"},
                new ParameterInfo(){ ParameterName = "SumFromAccountType" , ParameterValue="SumFrom"},
                new ParameterInfo(){ ParameterName = "DeleteNotUsedAccountsBeforeImport" , ParameterValue="false"},
            }.ToList();
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            // Base processing runs first, before the active step settings are read.
            base.ProcessInternal(cancellationToken);
            var step = Model.Settings.ActiveStepSettings;

            var query = step.Query;

            // A missing or unparsable value leaves the flag false, so the delete only runs when
            // the value is "true" in any casing.
            bool.TryParse(step.GetParameterValue("DeleteNotUsedAccountsBeforeImport")?.ToLower(), out bool deleteNotUsedAccountsBeforeImport);

            // This single instance is handed to all four imports below and is then filled in by
            // the parameter loop.
            var importOptions = new AccountsImportOptions()
            {
                Query = query,
                OrganizationalUnit = ActiveSessionInfo.OrganizationalUnit
            };

            var textAccountImports = new TextAccountsImport(_modelController, importOptions);
            var financialAccountsImport = new FinancialAccountsImport(_modelController, importOptions);
            var intervalAccountsImport = new IntervalAccountsImport(_modelController, importOptions);
            var sumFromAccountsImport = new SumFromAccountsImport(_modelController, importOptions);


            // Skipped in compare-only runs, so a comparison never calls the delete.
            if (deleteNotUsedAccountsBeforeImport
                && !Model.OnlyCompare)
            {
                financialAccountsImport.DeleteAllAccounts();
            }

            // Names the switch does not list are ignored, including
            // DeleteNotUsedAccountsBeforeImport, which is read above.
            foreach (var p in step.Parameters)
            {
                switch (p.ParameterName)
                {
                    case "AllowCreate":
                        importOptions.AllowCreate = GetBooleanParameterValue(p);
                        break;
                    case "AllowUpdate":
                        importOptions.AllowUpdate = GetBooleanParameterValue(p);
                        break;
                    case "ProfitAndLossAccountKind":
                        importOptions.ProfitAndLossAccountKind = p.ParameterValue;
                        break;
                    case "BalanceSheetAccountKind":
                        importOptions.BalanceSheetAccountKind = p.ParameterValue;
                        break;
                    case "IntervalAccountType":
                        importOptions.IntervalAccountType = p.ParameterValue;
                        break;
                    case "TextAccountKind":
                        importOptions.TextAccountKind = p.ParameterValue;
                        break;
                    case "SumFromAccountType":
                        importOptions.SumFromAccountType = p.ParameterValue;
                        break;
                }
            }

            // The sub-step name is set before each Process call so progress reports name the group
            // being imported.
            SubStepName = Properties.Resource.ActionChartOfAccountHeadlines;
            textAccountImports.Process();

            SubStepName = Properties.Resource.ActionChartOfAccountFinancialAccounts;
            financialAccountsImport.Process();
            
            SubStepName = Properties.Resource.ActionChartOfAccountIntervalAccounts;
            intervalAccountsImport.Process();
            
            SubStepName = Properties.Resource.ActionChartOfAccountSumFromAccounts;
            sumFromAccountsImport.Process();
        }

        /// <summary>
        /// Has an empty body, so skip notifications produce no count or log in this action.
        /// </summary>
        public override void IncrementSkippedCount<TResult>(TResult externalData, string skipReason)
        {
        }
    }
}
