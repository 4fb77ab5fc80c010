/*
 * Sets up the purchase order item import. It names its column keys and uses supplier identifier,
 * supplier reference and item order as the key of each row. ProcessInternal runs the base step and
 * applies the step validation rule. It then builds options from the step query, hands them to a
 * PurchaseOrderItemsImport, fills them from the step parameters and finally calls Process.
 */
using System.Collections.Generic;
using Qualara.SyncTool.Actions.BaseFinancialAction;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using System.Linq;
using System.Threading;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.PurchaseOrderItemsImportAction;

public class ImportPurchaseOrderItemAction : BaseFinancialItemImportAction
{
    /// <summary>
    /// Each key's value is its own name, so Remark holds "Remark".
    /// </summary>
    public static string SupplierIdentifier = nameof(SupplierIdentifier);
    public static string SupplierReference = nameof(SupplierReference);
    public static string ExpectedDeliveryDate = nameof(ExpectedDeliveryDate);
    public static string Remark = nameof(Remark);

    public override string ActionName { get; } = "Purchase Order Item";
    public ImportPurchaseOrderItemAction(ModelController modelController) : base(modelController) { }

    public override string GetLocalizedActionName() => Resource.ActionPurchaseOrderItem;

    protected override List<string> GetIdentifierColumns()
    {
        return new[] { SupplierIdentifier, SupplierReference, ItemOrder }.ToList();
    }

    protected override List<string> GetNonIdentifierColumns()
    {
        // The base non-identifier columns come first, followed by the two purchase-order-specific
        // ones.
        return [.. base.GetNonIdentifierColumns(), ExpectedDeliveryDate, Remark];
    }

    public override List<string> GetColumnsThatSupportAllowUpdate()
    {
        // The three key columns are excluded, so only the columns outside the key support
        // allow-update.
        return GetColumns().Where(col => col != ItemOrder && col != SupplierIdentifier && col != SupplierReference).ToList();
    }

    protected override List<string> GetAggregatedIdentifierColumns()
    {
        return [SupplierIdentifier, SupplierReference, ItemOrder];
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);
        StepSettings step = Model.Settings.ActiveStepSettings;

        ProductsUtils.ApplyStepValidationRule(step);

        var options = new BaseOleDbImportOptions()
        {
            Query = step.Query
        };

        var importer = new PurchaseOrderItemsImport(_modelController, options);

        // This runs after the importer is constructed with the options but before Process starts.
        UpdateOptionsFromParameters(step, options);
        importer.Process();
    }
}
