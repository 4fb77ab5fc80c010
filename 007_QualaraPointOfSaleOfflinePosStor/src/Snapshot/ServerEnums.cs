// The server's enums that the snapshot and the sync server's answers carry as numbers: the same member
// names and values as the service clients' enums (Qualara.*.Web.ServiceClients), so that Store reads them
// without depending on the service-client libraries.
namespace Qualara.PointOfSale.OfflinePos.Store.Snapshot;

/// <summary>The kind of a payment option (Accounting's PaymentOptionType).</summary>
public enum PaymentOptionType
{
    MobilePay = 1,
    Cash,
    CreditCard,
    Voucher,
    GiftCard,
    DebtorAccount,
    NotIntegrated,
    RefundCoupon,
    ForeignCurrency,
    LoyaltyPoints,
    VippsEPayment,
}

/// <summary>The value kind of a product attribute (Inventory's ProductAttributeKind).</summary>
public enum ProductAttributeKind
{
    Unknown = 0,
    String = 1,
    StringOptions = 2,
    Int = 3,
    IntOptions = 4,
    Decimal = 5,
    DecimalOptions = 6,
    Memo = 7,
    Url = 8,
    Actor = 9,
    Date = 10,
    Catalog = 11,
    Boolean = 12,
}

/// <summary>Where a product dashboard tab takes its products from (PointOfSale's ProductDashboardSourceKind).</summary>
public enum ProductDashboardSourceKind
{
    Global = 1,
    ProductCategory,
    BestSellers,
    Custom,
    Folders,
}

/// <summary>How a product dashboard tab lays out its products (PointOfSale's ProductLayoutKind).</summary>
public enum ProductLayoutKind
{
    Tiles = 1,
    Grid,
    InlineGrid,
    TextOnly,
}

/// <summary>The command of a sale-screen button (PointOfSale's SaleScreenButtonCommandKind).</summary>
public enum SaleScreenButtonCommandKind
{
    ShowStartSaleScreen = 1,
    RefundSaleItem,
    Quantity,
    DiscardSale,
    ParkSale,
    FetchSale,
    OpenCashDrawer,
    Pay,
    CashPayment,
    CardPayment,
    OutgoingExpense,
    TotalPrice,
    LineDiscount,
    NotIntegratedPayment,
    ReserveSale,
    CreatePersonCustomer,
    CreateOrganizationCustomer,
    SelectCustomer,
    CompleteSale,
    ForeignCurrencyPayment,
    DebtorAccountPayment,
    ProfitSummary,
    LoyaltyPointsPayment,
    GlobalDiscountFixed,
    GlobalDiscountPercent,
    RefundSale,
    CreateOrPrintSaleItemExchangeLabels,
    CreateOrPrintSaleExchangeLabels,
    AddSalesOrderToSale,
    ShowProductDashboardTab,
    SetCostPriceAsSalesPrice,
    ManageDiscounts,
    ShowBudgetOverview,
    ConvertToInvoice,
    ConvertToSalesOrder,
    PrintLatestSale,
    MobilePayPayment,
    LendOutSale,
    RegisterDeposit,
    VippsEPaymentsPayment,
    PlanAcquisition,
    ChangeDeliveryState,
    EditPublicNote,
    EditInternalNote,
    MoveSaleToComposition,
    GenerateXReport,
    ReprintLatestCardReceipt,
    CancelLatestCardTransaction,
    Claim,
    ResumeSale,
}

/// <summary>The state of an invoice (Financial's InvoiceState).</summary>
public enum InvoiceState
{
    Draft = 1,
    AccountingBookingInProgress = 2,
    Booked = 3,
    PaymentInProgress = 4,
    Discarded = 5,
    Paid = 6,
    Historical = 7,
    BookingStarted = 8,
    BookingFailed = 9,
}

/// <summary>The state of a sales order (Financial's SalesOrderState).</summary>
public enum SalesOrderState
{
    Draft = 1,
    InProgress = 2,
    Completed = 3,
    Discarded = 4,
    Converting = 5,
    Converted = 6,
    Aborted = 7,
    WorkDone = 8,
}
