/*
 * Sets up and runs the sales order import step on top of the shared financial-entity import base.
 * It adds two warning flags to the base parameters and five order-specific columns to the
 * non-identifier set. Every column except the identifier accepts updates. Processing runs the base
 * work first, then builds options from the model, fills them from step settings and runs the
 * import.
 */
using Qualara.SyncTool.Actions.BaseFinancialAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Qualara.SyncTool.Actions.SalesOrdersImportAction
{
    public class SalesOrdersImportAction : BaseFinancialEntityImportAction
    {
        public override string ActionName { get; } = "Sales Order";
        /// <summary>
        /// Column names for order-specific fields; GetNonIdentifierColumns adds all five, so none
        /// of them identifies an order.
        /// </summary>
        public static string ParentSalesOrder = "ParentSalesOrder";
        public static string SalesOrderType = "SalesOrderType";
        public static string PromisedCompletionDate = "PromisedCompletionDate";
        public static string IsCostPriceOrder = "IsCostPriceOrder";
        public static string MaxTotal = "MaxTotal";

        public SalesOrdersImportAction(ModelController modelController) : base(modelController)
        { }

        public override List<ParameterInfo> GetParameters()
        {
            var configParams = base.GetParameters();
            // Both warning flags are appended after the base parameters and default to "false".
            configParams.Add(new ParameterInfo()
            {
                ParameterName = BaseFinancialEntityImportAction.TreatCompletedSalesOrdersAsWarning,
                ParameterValue = "false"
            });
            configParams.Add(new ParameterInfo()
            {
                ParameterName = BaseFinancialEntityImportAction.TreatExistingSalesOrdersAsWarning,
                ParameterValue = "false"
            });

            return configParams;
        }

        public override string GetLocalizedActionName()
        {
            return Resource.ActionSalesOrder;
        }

        protected override List<string> GetNonIdentifierColumns()
        {
            // Union drops any name the base list already holds, so a column named twice appears
            // once.
            return base.GetNonIdentifierColumns().Union(new List<string> {
                    SalesOrdersImportAction.ParentSalesOrder, SalesOrdersImportAction.PromisedCompletionDate,
                    SalesOrdersImportAction.SalesOrderType, SalesOrdersImportAction.IsCostPriceOrder,
                    SalesOrdersImportAction.MaxTotal
            }).ToList();
        }
        public override List<string> GetColumnsThatSupportAllowUpdate()
        { 
            // Only the identifier column is left out, so it alone never takes updates.
            return GetColumns().Where(col => col != Identifier).ToList(); 
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            var settings = Model.Settings.ActiveStepSettings;
            var options = new BaseOleDbImportOptions(this.Model);
            SalesOrdersImport import = new SalesOrdersImport(_modelController, options);

            // Options are filled from the active step settings after the import object is created
            // but before Process runs.
            UpdateOptionsFromParameters(settings, options);

            import.Process();
        }
    }
}
