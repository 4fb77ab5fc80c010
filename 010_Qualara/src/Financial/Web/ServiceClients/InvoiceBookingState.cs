namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Describes the state of invoice booking process.
/// </summary>
public enum InvoiceBookingState
{
    /// <summary>
    /// The booking process has been started.
    /// </summary>
    Started = 1,

    /// <summary>
    /// The booking process has been initialized.
    /// </summary>
    Initialized = 2,

    /// <summary>
    /// The stock processing is completed.
    /// </summary>
    StockProcessed = 3,

    /// <summary>
    /// The financial processing is completed.
    /// </summary>
    AccountingProcessed = 4,

    /// <summary>
    /// The post-booking handling is completed.
    /// </summary>
    PostBookingHandled = 5,

    /// <summary>
    /// The part sale has been processed.
    /// </summary>
    PartSaleProcessed = 6,
}
