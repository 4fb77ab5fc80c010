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
    YesNo,
    Choice,
}

/// <summary>An address type offered for a customer's address.</summary>
public sealed record AddressTypeOption(int Id, string SystemName, string DisplayName);
