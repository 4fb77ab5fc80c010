namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Where a home tile leads: a dialog, a home list, a documents list or a page.</summary>
public enum HomeTarget
{
    RevenueBudget,
    OrdersAtRisk,
    OpenQuotes,
    UnbookedInvoices,
    PurchaseInvoicesToPay,
    UnsettledCustomers,
    UnsettledSuppliers,
    Tasks,
    SalesOrders,
    PurchaseOrders,
}

/// <summary>The server lists shown by <see cref="OnlineListPage"/>.</summary>
public enum OnlineListKind
{
    Payouts,
    Sms,
    ExchangeLabels,
    Customers,
}
