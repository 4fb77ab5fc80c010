/*
 * Holds the permission flags for a register and a summary of a store. The positional flags must be
 * passed, while the init-only flags keep their initial values unless an object initializer sets
 * them.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// StockDrafts is the only positional flag with a default, so a call with four arguments gets false
/// for it.
/// </summary>
public sealed record RegisterPermissions(bool SalesHistory, bool Products, bool LabelDrafts, bool EditProducts, bool StockDrafts = false)
{
    /// <summary>
    /// Sale, SalesOrders, Invoices, Tasks, MyDay, Customers and SeeCostPrice start true, and every
    /// other init-only flag starts false.
    /// </summary>
    public bool Sale { get; init; } = true;
    public bool SalesOrders { get; init; } = true;
    public bool Invoices { get; init; } = true;
    public bool Tasks { get; init; } = true;
    public bool MyDay { get; init; } = true;
    public bool Customers { get; init; } = true;
    public bool SyncTool { get; init; }
    public bool FinancialEntries { get; init; }
    public bool Bookkeeping { get; init; }
    public bool RecurringAppendices { get; init; }
    public bool IncomingEmails { get; init; }
    public bool StockTransfers { get; init; }
    public bool SeeCostPrice { get; init; } = true;
    public bool ApprovePurchaseOrders { get; init; }
    public bool MergeCustomers { get; init; }
    public bool Ai { get; init; }
    public bool RebookInvoice { get; init; }
    public bool ChangeBookedInvoice { get; init; }
    public bool AiOwnUsage { get; init; }
    public bool AiTotalUsage { get; init; }
    public bool SalesSubscriptions { get; init; }
    public bool RentalContracts { get; init; }
    public bool MarkPaymentsCompleted { get; init; }
    public bool MarkPaymentsCancelled { get; init; }

    /// <summary>
    /// Despite its name, None keeps Sale and Customers true and turns off the other default-true
    /// flags except SeeCostPrice, which stays true.
    /// </summary>
    public static RegisterPermissions None { get; } = new(false, false, false, false, false)
    {
        Sale = true,
        SalesOrders = false,
        Invoices = false,
        Tasks = false,
        MyDay = false,
        Customers = true,
    };
}

/// <summary>
/// One store the logged-in cashier has access to.
/// </summary>
public sealed record SyncStore(int OrganizationalUnitId, string Name, int CashRegisters);
