/*
 * Defines the row shape for purchase orders read from an external OLE DB source and the import
 * action that drives their import. The action names the source columns, treats the supplier
 * identifier and supplier reference together as a row's identity, and lets every other column be
 * flagged for update. When the step runs, the action builds OLE DB options from the active step's
 * query and applies the step parameters to them. It then hands those options to
 * PurchaseOrdersImport, which does the reading and persisting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Common;
using static Qualara.SyncTool.Actions.BaseClasses.BaseImportActionParameterNames;
using Resource = Qualara.SyncTool.Properties.Resource;

namespace Qualara.SyncTool.Actions.PurchaseOrdersImportAction
{
    /// <summary>
    /// One purchase order row from the source; every field is nullable, so a row may leave any
    /// column empty.
    /// </summary>
    public class ExternalPurchaseOrder
    {
        public string? SupplierIdentifier;
        public string? SupplierReference;
        public DateTimeOffset? OrderedDate;
        public string? Subject;
        public string? CurrencyCode;
        public decimal? CurrencyRate;
        public bool? IsOrdered;
    }

    public class ImportPurchaseOrderAction : BaseImportAction
    {
        /// <summary>
        /// Column names expected in the source query; GetIdentifierColumns and
        /// GetNonIdentifierColumns build the action's column lists from them.
        /// </summary>
        public static string SupplierIdentifier = "SupplierIdentifier";
        public static string SupplierReference = "SupplierReference";
        public static string OrderedDate = "OrderedDate";
        public static string Subject = "Subject";
        public static string CurrencyCode = "CurrencyCode";
        public static string CurrencyRate = "CurrencyRate";
        public static string IsOrdered = "IsOrdered";

        public override string ActionName { get; } = "Purchase Order";

        /// <summary>
        /// SupplierReference is passed to the base as this action's key column name.
        /// </summary>
        public ImportPurchaseOrderAction(ModelController modelController) : base(SupplierReference, modelController)
        {
        }

        public override string GetLocalizedActionName()
        {
            return Resource.ActionPurchaseOrder;
        }

        protected override List<string> GetIdentifierColumns()
        {
            // SupplierIdentifier + SupplierReference together identify a purchase order
            return new List<string>
            {
                SupplierIdentifier,
                SupplierReference,
            };
        }

        protected override List<string> GetNonIdentifierColumns()
        {
            return new List<string>
            {
                OrderedDate,
                Subject,
                CurrencyCode,
                CurrencyRate,
                IsOrdered,
            };
        }

        /// <summary>
        /// The two identity columns are left out, because changing them would point the row at a
        /// different purchase order.
        /// </summary>
        public override List<string> GetColumnsThatSupportAllowUpdate()
        {
            return GetColumns().Where(col => col != SupplierIdentifier && col != SupplierReference).ToList();
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            StepSettings settings = Model.Settings.ActiveStepSettings;

            var importOptions = new BaseOleDbImportOptions()
            {
                Query = settings.Query,
            };

            var purchaseOrdersImport = new PurchaseOrdersImport(_modelController, importOptions);
            // Parameters are applied after the import object is created with the same options
            // instance, so the order of these two lines matters only if the import reads options
            // in its constructor.
            UpdateOptionsFromParameters(settings, importOptions);
            purchaseOrdersImport.Process();
        }
    }
}
