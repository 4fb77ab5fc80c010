/*
 * Defines the purchase-invoice import step and its columns. The supplier and invoice number are
 * identifier columns, and the other columns are the only ones allowed to change on update.
 * Processing reads the active step's query and wraps it in OLE DB import options. It then applies
 * parameters and runs PurchaseInvoicesImport.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.PurchaseInvoicesImportAction;

public class ImportPurchaseInvoiceAction : BaseImportAction
{
    public override string ActionName { get; } = "Purchase Invoice";
    /// <summary>
    /// These column-name strings are the keys that both column lists and the update filter compare
    /// against, so changing one value changes the column that is expected.
    /// </summary>
    public static String SupplierIdentifier = "SupplierIdentifier";
    public static String SupplierInvoiceNumber = "SupplierInvoiceNumber";
    public static String InvoiceDate = "InvoiceDate";
    public static String DueDate = "DueDate";
    public static String CurrencyCode = "CurrencyCode";
    public static String CurrencyRate = "CurrencyRate";
    public static String ExpectedTotal = "ExpectedTotal";
    public static String InternalNote = "InternalNote";

    public ImportPurchaseInvoiceAction(ModelController modelController) : base(SupplierInvoiceNumber, modelController)
    {
    }

    public override String GetLocalizedActionName()
    {
        return Resource.ActionPurchaseInvoice;
    }

    protected override List<String> GetIdentifierColumns()
    {
        return [SupplierIdentifier, SupplierInvoiceNumber];
    }

    protected override List<String> GetNonIdentifierColumns()
    {
        return
        [
            InvoiceDate,
            DueDate,
            CurrencyCode,
            CurrencyRate,
            ExpectedTotal,
            InternalNote
        ];
    }
    
    public override List<String> GetColumnsThatSupportAllowUpdate()
    {
        // SupplierIdentifier and SupplierInvoiceNumber are identifier columns and cannot be updated on existing invoices
        return GetColumns().Where(col => col != SupplierIdentifier && col != SupplierInvoiceNumber).ToList();
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);

        // The settings come from the step that is currently active, so the query used depends on
        // which step is running.
        var options = Model.Settings.ActiveStepSettings;

        String query = options.Query;

        var importOptions = new BaseOleDbImportOptions
        {
            Query = query
        };

        var import = new PurchaseInvoicesImport(_modelController, importOptions);
        
        // Parameters are applied after the import object is built but before import.Process() is
        // called.
        UpdateOptionsFromParameters(options, importOptions);

        import.Process();
    }
}
