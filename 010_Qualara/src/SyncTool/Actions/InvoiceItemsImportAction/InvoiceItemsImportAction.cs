/*
 * Imports invoice line items, identifying each row by its invoice identifier together with its
 * item order. The actual work is delegated to InvoiceItemsImport. ProcessInternal first runs the
 * base processing and applies the step validation rule to the active step settings. It then builds
 * import options from the step's query, lets the step parameters adjust them, and runs the import.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualara.SyncTool.Actions.BaseFinancialAction;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.InvoiceItemsImportAction
{
    public class InvoiceItemsImportAction : BaseFinancialItemImportAction
    {
        public override string ActionName { get; } = "Invoice Item";
        public InvoiceItemsImportAction(ModelController modelController) : base(modelController)
        {
        }
        public override string GetLocalizedActionName()
        {
            return Resource.ActionInvoiceItem;
        }

        /// <summary>
        /// This is a mutable public static field, so a change to it affects every instance and both
        /// key-column lists below.
        /// </summary>
        public static string InvoiceIdentifier = "InvoiceIdentifier";

        protected override List<string> GetIdentifierColumns()
        {
            // This is a composite key: two rows for the same invoice with item orders 1 and 2 are
            // separate items.
            return new List<string> { InvoiceIdentifier, ItemOrder }.ToList();
        }

        public override List<string> GetColumnsThatSupportAllowUpdate()
        {
            // ItemOrder is part of the key, so it is left out of the columns that may be
            // overwritten on update.
            return GetColumns().Where(col => col != ItemOrder).ToList();
        }

        protected override List<string> GetAggregatedIdentifierColumns()
        {
            return new List<string> { InvoiceIdentifier, ItemOrder };
        }
        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);
            StepSettings setting = Model.Settings.ActiveStepSettings;
            // The validation rule is applied to the settings before their query is read below.
            ProductsUtils.ApplyStepValidationRule(setting);
            var query = setting.Query;
            BaseOleDbImportOptions options =
                new BaseOleDbImportOptions() { Query = query, ProcessAllInOneBatch = true }
                ;
            InvoiceItemsImport invoiceItemImport = new InvoiceItemsImport(_modelController, options);
            // Step parameters are applied to the options after the importer is built but before
            // Process runs.
            UpdateOptionsFromParameters(setting, options);
            invoiceItemImport.Process();
        }
    }
}
