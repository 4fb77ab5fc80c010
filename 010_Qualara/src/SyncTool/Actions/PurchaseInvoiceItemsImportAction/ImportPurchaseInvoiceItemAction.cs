/*
 * Imports purchase invoice items as one financial-item import step, keyed by supplier identifier,
 * supplier invoice number and item order. Processing runs the base step, applies the step
 * validation rule to the active step settings, builds OLE DB options from their query, fills the
 * options from step parameters and then runs PurchaseInvoiceItemsImport.
 */
using Qualara.SyncTool.Actions.BaseFinancialAction;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Common;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Qualara.SyncTool.Actions.PurchaseInvoiceItemsImportAction
{
    public class ImportPurchaseInvoiceItemAction : BaseFinancialItemImportAction
    {
        /// <summary>
        /// Column names that, with ItemOrder, identify one invoice item.
        /// </summary>
        public static string SupplierIdentifier = "SupplierIdentifier";
        public static string SupplierInvoiceNumber = "SupplierInvoiceNumber";

        public override string ActionName { get; } = "Purchase Invoice Item";

        public ImportPurchaseInvoiceItemAction(ModelController modelController) : base(modelController)
        {
        }

        public override string GetLocalizedActionName()
        {
            return Properties.Resource.ActionPurchaseInvoiceItem;
        }

        protected override List<string> GetIdentifierColumns()
        {
            return new[] { SupplierIdentifier, SupplierInvoiceNumber, ItemOrder }.ToList();
        }

        public override List<string> GetColumnsThatSupportAllowUpdate()
        {
            // Key columns are left out, so for columns SupplierIdentifier, SupplierInvoiceNumber,
            // ItemOrder and Quantity only Quantity may be updated.
            return GetColumns().Where(col => col != ItemOrder && col != SupplierIdentifier && col != SupplierInvoiceNumber).ToList();
        }

        protected override List<string> GetAggregatedIdentifierColumns()
        {
            return new List<string> { SupplierIdentifier, SupplierInvoiceNumber, ItemOrder };
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            var stepSettings = Model.Settings.ActiveStepSettings;

            ProductsUtils.ApplyStepValidationRule(stepSettings);
            var query = stepSettings.Query;

            var options = new BaseOleDbImportOptions()
            {
                Query = query
            };

            var import = new PurchaseInvoiceItemsImport(_modelController, options);

            // Options are filled from step parameters after the import is built but before Process
            // runs.
            UpdateOptionsFromParameters(stepSettings, options);

            import.Process();
        }
    }
}
