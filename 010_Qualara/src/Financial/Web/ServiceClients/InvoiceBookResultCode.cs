namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Describes the result of an operation which books an invoice.
/// </summary>
public enum InvoiceBookResultCode
{
    /// <summary>
    /// The operation was performed successfully.
    /// </summary>
    Success = 1,

    /// <summary>
    /// The invoice does not exist.
    /// </summary>
    NotExists = 2,

    /// <summary>
    /// The invoice is already booked.
    /// </summary>
    AlreadyBooked = 3,

    /// <summary>
    /// An error occurred while generating the accounting entries.
    /// </summary>
    FinancialEntriesGenerationError = 4,

    /// <summary>
    /// An error occurred while generating the inventory entries.
    /// </summary>
    StockProcessingError = 5,

    /// <summary>
    /// An error occurred while loading the sender details.
    /// </summary>
    SenderIsNotAvailable = 6,

    /// <summary>
    /// An error occurred while determining the account for the rebook items.
    /// </summary>
    SetContraAccountOnItemsError = 7,

    /// <summary>
    /// The date of the invoice is in a closed or absent period.
    /// </summary>
    InvoiceDateIsInClosedOrAbsentPeriod = 8,

    /// <summary>
    /// Two different accounting metadata records are used.
    /// </summary>
    DifferentAccountingMetadataRecordsAreUsed = 9,

    /// <summary>
    /// Two different stock metadata records are used.
    /// </summary>
    DifferentStockMetadataRecordsAreUsed = 10,

    /// <summary>
    /// The state of the invoice does not allow the current booking operation.
    /// </summary>
    WrongState = 11,

    /// <summary>
    /// One or more instances are marked as sold before cost.
    /// </summary>
    InstancesAreSoldBeforeCost = 12,

    /// <summary>
    /// One or more instances cannot be rented.
    /// </summary>
    InstanceCannotBeRented = 13,

    /// <summary>
    /// The workflow types of the instances in the invoice do not match.
    /// </summary>
    InstancesWorkflowTypeMismatch = 14,

    /// <summary>
    /// The invoice does not contain the expected number of workflow types.
    /// </summary>
    WrongWorkflowTypesCount = 15,

    /// <summary>
    /// The product relation type restriction check failed.
    /// </summary>
    ProductRelationTypeRestrictionCheckFailed = 16,

    /// <summary>
    /// The used invoice items miss the used VAT.
    /// </summary>
    UsedInvoiceItemsMissUsedVat = 17,

    /// <summary>
    /// One or more financial accounts required for booking are missing.
    /// </summary>
    MissingFinancialAccounts = 18,

    /// <summary>
    /// Two different accounting metadata records are used for the dispatch.
    /// </summary>
    DifferentAccountingMetadataRecordsAreUsedForDispatch = 19,

    /// <summary>
    /// Two different stock metadata records are used for the dispatch.
    /// </summary>
    DifferentStockMetadataRecordsAreUsedForDispatch = 20,

    /// <summary>
    /// The financial accounts prevent booking.
    /// </summary>
    FinancialAccountsPreventBooking = 21,

    /// <summary>
    /// The part sale is not possible.
    /// </summary>
    PartSaleNotPossible = 22,
}
