namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>How the closing counts the cash; the numbers are the server's TotalCashCalculationKind.</summary>
public enum ClosingCashCount
{
    BanknotesAndCoins = 1,
    Manual = 2,
    BanknotesAndCoinsOrManual = 3,
}

/// <summary>Sapera's three steps of a customer.</summary>
public enum CustomerState
{
    Active,
    Archived,
    Deleted,
}

/// <summary>The kind of value a customer's own field holds.</summary>
public enum CustomerFieldKind
{
    Text,
    Memo,
    Url,
    Integer,
    Decimal,
    Date,
    YesNo,
    Options,
    NumberSeries,
}

/// <summary>The accounts of a debtor category, one per kind of sale.</summary>
public enum DebtorAccount
{
    Sales,
    SalesWithoutVat,
    ServiceSales,
    ServiceSalesWithoutVat,
    Discount,
    DiscountWithoutVat,
    ReminderFee,
}

/// <summary>The switches of a customer's debtor settings.</summary>
public enum DebtorFlag
{
    ForceBulkInvoicing,
    SupportEan,
    SupportEmail,
    SupportInvoiceByEmail,
    SupportPrint,
    SupportPrintInvoice,
    SuppressReminders,
    UseCostPrices,
}

/// <summary>The documents the documents page lists.</summary>
public enum DocumentKind
{
    Quotes,
    SalesQuotes,
    PurchaseOrders,
    PurchaseInvoices,
}

/// <summary>Whose attributes are missing: the product's, the variant's or the instance's.</summary>
public enum MissingAttributesOwner
{
    Product,
    Variant,
    Instance,
}

/// <summary>What a purchase suggestion says of the stock to come: short, none left, or more than enough.</summary>
public enum PurchaseVerdict
{
    Shortage,
    NoneLeft,
    Surplus,
}

/// <summary>The kind of value a screen setting takes.</summary>
public enum ScreenSettingKind
{
    Bool,
    /// <summary>The same kind as <see cref="Bool"/> (a setting switched on or off), under the other name the code gives it.</summary>
    YesNo = Bool,
    Choice,
}

/// <summary>The tiles of the home page, each a count or a figure from Sapera.</summary>
public enum HomeTileKind
{
    OpenQuotes,
    OrdersAtRisk,
    PurchaseInvoicesToPay,
    RevenueBudget,
    UnbookedInvoices,
    UnsettledCustomers,
    UnsettledSuppliers,
}

/// <summary>The voucher lists: gift cards and refund coupons.</summary>
public enum VoucherList
{
    GiftCards,
    RefundCoupons,
}

/// <summary>Which documents a list shows: all, the open ones or the done ones.</summary>
public enum DocumentFilter
{
    All,
    Open,
    Done,
}

/// <summary>Where an invoice date falls: in an open period, a closed one, or no period at all.</summary>
public enum InvoiceDateState
{
    Open,
    Closed,
    NoPeriod,
}

/// <summary>The cost price a stock draft's products are reset to.</summary>
public enum CostPriceReset
{
    Default,
    Average,
    AvailabilityAverage,
    LatestPurchase,
}

/// <summary>Whose sales the sales history shows: this register's (the device is its register) or the whole store's.</summary>
public enum SalesScope
{
    ThisDevice,
    ThisRegister = ThisDevice,
    Store,
}

/// <summary>The documents a product card lists the product on.</summary>
public enum ProductDocumentKind
{
    SalesOrders,
    Invoices,
    PurchaseOrders,
    PurchaseInvoices,
}

/// <summary>A step a purchase order is taken: completed, back to draft, or discarded.</summary>
public enum PurchaseOrderStep
{
    Complete,
    BackToDraft,
    Discard,
}

/// <summary>What is done with a purchase order's approval: asked for, given or refused.</summary>
public enum PurchaseOrderApproval
{
    Request,
    Approve,
    Reject,
}

/// <summary>The entity an audit log belongs to.</summary>
public enum AuditOwner
{
    Customer,
    Invoice,
    Product,
    PurchaseInvoice,
    RecurringAppendix,
    SalesOrder,
    StockDraft,
}

/// <summary>An address type offered for a customer's address.</summary>
public sealed record AddressTypeOption(int Id, string SystemName, string DisplayName);
