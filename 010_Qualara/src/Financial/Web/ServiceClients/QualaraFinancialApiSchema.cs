/*
 * Declares named values and nothing executable: enums for sort keys, lifecycle states, options and
 * operation outcomes, and classes of string constants, with no methods, fields or shared state.
 * Every enum here starts at 1 apart from SlotIntervalKind, so a zero-initialised field or
 * default(T) holds 0, which no declared member names and which a switch over the members will not
 * match. Several result enums reuse a member name under different numbers, so values must be
 * mapped by name rather than cast from one type to another. Enum members and const strings are
 * both compiled into callers as literals, so a changed value takes effect there only after a
 * rebuild.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.Response.Result;

    /// <summary>
    /// Keys 1 to 8 and 15 to 23 name fixed fields, while 9 to 14 are six Eav keys, one per value
    /// type in the name. A new key belongs after 23, because renumbering an existing member changes
    /// the integer already compiled into callers.
    /// </summary>
    public enum SalesOrderSortProperty {
        Identifier = 1,

        CustomerName = 2,

        Total = 3,

        CustomerReferenceNumber = 4,

        Subject = 5,

        Type = 6,

        CreatedAt = 7,

        TotalWithoutVat = 8,

        EavStringValue = 9,

        EavIntValue = 10,

        EavDateTimeValue = 11,

        EavDecimalValue = 12,

        EavBooleanValue = 13,

        EavMemoValue = 14,

        PromisedCompletionDate = 15,

        AddressLine1 = 16,

        AddressLine2 = 17,

        PostalCode = 18,

        PostalDistrict = 19,

        Country = 20,

        TotalAmountWithoutActionCodes = 21,

        TotalAmountWithoutActionCodesExcludeVat = 22,

        PlannedTime = 23,
    }

    /// <summary>
    /// The numbers follow declaration order, and nothing in the code makes them a progression:
    /// WorkDone is 8 while Completed is 3, so a comparison such as state &gt; Completed does not
    /// test how far an order has advanced.
    /// </summary>
    public enum SalesOrderState {
        Draft = 1,

        InProgress = 2,

        Completed = 3,

        Discarded = 4,

        Converting = 5,

        Converted = 6,

        Aborted = 7,

        WorkDone = 8,
    }

    public static class SalesOrderStockConstants {
        public const string SalesOrderAppendixSourceType = "SalesOrder";

        public const string SalesOrderItemStockEntrySourceType = "SaleOrderItem";
    }

    public static class SalesOrderTaskConstants {
        public const string MainTaskTitle = "Hovedopgave";
    }

    public enum SalesOrderTaskSortProperty {
        Title = 1,

        StartDate = 2,
    }

    public enum SalesOrderTasksStateKind {
        NotStarted = 1,

        InProgress = 2,

        PartlyCompleted = 3,

        Completed = 4,
    }

    public static class SalesOrderTypeConstants {
        public const string DefaultTypeSystemName = "DefaultSalesOrderType";
    }

    /// <summary>
    /// Title and StartDate are 2 and 3 here but 1 and 2 in SalesOrderTaskSortProperty, so casting a
    /// value between the two sort enums picks a different key.
    /// </summary>
    public enum SalesOrdersTaskSortProperty {
        SalesOrderIdentifier = 1,

        Title = 2,

        StartDate = 3,

        CustomerName = 4,

        SalesOrderType = 5,

        SalesOrderSubject = 6,
    }

    /// <summary>
    /// Draft is the only member. C# still lets any integer be cast to this type, and such a value
    /// compares unequal to Draft.
    /// </summary>
    public enum SalesSubscriptionInvoiceState {
        Draft = 1,
    }

    public enum SalesSubscriptionInvoicingMethod {
        Invoice = 1,

        SalesOrder = 2,
    }

    public enum SalesSubscriptionKind {
        Subscription = 1,

        Rent = 2,
    }

    public enum SalesSubscriptionPeriodAlignmentKind {
        AlignToSubscriptionStart = 1,

        AlignToCustomerSubscriptionStart = 2,
    }

    public enum SalesSubscriptionPeriodKind {
        Daily = 1,

        Weekly = 2,

        EverySecondWeek = 3,

        Monthly = 4,

        EverySecondMonth = 5,

        Quarterly = 6,

        HalfYearly = 7,

        Yearly = 8,
    }

    /// <summary>
    /// Shares Draft = 1 and InProgress = 2 with SalesOrderState, but 3 is ReadyForBulkInvoice here
    /// and Completed there.
    /// </summary>
    public enum SalesSubscriptionSalesOrderState {
        Draft = 1,

        InProgress = 2,

        ReadyForBulkInvoice = 3,
    }

    public enum SalesSubscriptionSortProperty {
        CreatedAt = 1,

        StartAt = 2,
    }

    public enum SendBookedInvoiceMethod {
        Email = 1,

        Ean = 2,

        Print = 3,

        Download = 4,
    }

    public enum SetGiftCardWebCodeResultCode {
        Success = 1,

        NotExists = 2,

        WebCodeAlreadySat = 3,
    }

    public enum SetSalesOrderClaimStateResultCode {
        Success = 1,

        HandledByBooking = 2,
    }

    /// <summary>
    /// DifferentStockMetadataRecordsAreUsed is 5 here and 4 in StockAllocationResultCode.
    /// FailedToAllocateOnStock is 2 here, matching UpdateInvoiceResultCode and
    /// UpdateSalesOrderResultCode.
    /// </summary>
    public enum SetSalesOrderReadyResultCode {
        Success = 1,

        FailedToAllocateOnStock = 2,

        WrongState = 3,

        DifferentAccountingMetadataRecordsAreUsed = 4,

        DifferentStockMetadataRecordsAreUsed = 5,

        WrongWorkflowTypesCount = 6,
    }

    public static class SettlementChangedMessageTypes {
        public const string InvoiceSettlementChanged = "InvoiceSettlementChanged";

        public const string PurchaseInvoiceSettlementChanged = "PurchaseInvoiceSettlementChanged";
    }

    public static class SetupReportConstants {
        public const string AccountingReportMenuSystemName = "Actors.Accounting";

        public const string SetupReportSystemName = "Common.Setup";
    }

    public enum ShipmentLabelSortProperty {
        CreatedAt = 1,
    }

    public enum ShipmentSortProperty {
        CreatedAt = 1,
    }

    /// <summary>
    /// CannotResolveTenant is 2 here and in SubmitAppointmentResultCode but 7 in
    /// SubmitSignatureResultKind. SalesOrderNotFound is 4 here against 8 there, so one shared
    /// handler cannot key on the raw number.
    /// </summary>
    public enum SignatureInvitationDetailsResultCode {
        Success = 1,

        CannotResolveTenant = 2,

        InvitationNotFound = 3,

        SalesOrderNotFound = 4,
    }

    public enum SignatureInvitationState {
        Pending = 1,

        Signed = 2,

        Expired = 3,

        AutoApproved = 4,

        Error = 5,
    }

    /// <summary>
    /// This is the only enum in this file with no member at 1. Each number equals the minutes in
    /// the member's name, so (int)SlotIntervalKind.Minutes30 yields 30 and the value can serve
    /// directly as a minute count. Casting an integer such as 45 still compiles but produces an
    /// undeclared value.
    /// </summary>
    public enum SlotIntervalKind {
        Minutes15 = 15,

        Minutes20 = 20,

        Minutes30 = 30,

        Minutes60 = 60,
    }

    public enum SpendLoyaltyPointsResultKind {
        Success = 1,

        InsufficientPoints = 2,
    }

    public enum StartBillwerkCustomersImportResultCode {
        Started = 1,

        RequiresConfirmationOfSequentialSync = 2,

        BillwerkNotConfigured = 3,

        TextProductNotConfigured = 4,
    }

    public enum StartBillwerkTakeOverResultCode {
        Started = 1,

        BillwerkNotConfigured = 2,

        NothingToTakeOver = 3,
    }

    public enum StartConvertSalesOrderResultCode {
        Success = 1,

        SalesOrderNotExists = 2,

        SalesOrderIsIncorrectState = 3,
    }

    public enum StartTimeTrackerResultCode {
        Started = 1,

        AnotherTimeTrackerIsRunning = 2,
    }

    /// <summary>
    /// Success (1) and NothingToReserve (3) are separate outcomes, so a check for Success alone
    /// does not cover a request with nothing to reserve.
    /// </summary>
    public enum StockAllocationResultCode {
        Success = 1,

        Failed = 2,

        NothingToReserve = 3,

        DifferentStockMetadataRecordsAreUsed = 4,
    }

    public static class StockDraftConstants {
        public const string StockDraftEntriesTagSystemName = "Financial.StockDraftEntriesTag";
    }

    public enum StopTimeTrackerResultCode {
        Stopped = 1,
    }

    public enum SubmitAppointmentResultCode {
        Success = 1,

        CannotResolveTenant = 2,

        SlotNoLongerAvailable = 3,

        NotConfigured = 4,

        MailNotSent = 5,
    }

    public enum SubmitSignatureResultKind {
        Success = 1,

        LinkExpired = 2,

        AlreadySigned = 3,

        LinkNotFound = 4,

        ImageTooLarge = 5,

        InvalidImage = 6,

        CannotResolveTenant = 7,

        SalesOrderNotFound = 8,

        ReportNotAvailable = 9,
    }

    public enum SubscriptionCandidateKind {
        NextRun = 1,

        CurrentPeriod = 2,

        Past = 3,
    }

    public static class SubscriptionReportSystemNames {
        public const string CustomerRentalContractReference = "Financial.CustomerRentalContractReference";

        public const string CustomerSubscriptionReference = "Financial.CustomerSubscriptionReference";

        public const string CustomerSubscriptions = "Financial.CustomerSubscriptions";
    }

    public static class SubscriptionReportTags {
        public const string CustomerRentalContractReferenceTagSystemName = "Financial.CustomerRentalContractReferenceTag";

        public const string CustomerSubscriptionReferenceTagSystemName = "Financial.CustomerSubscriptionReferenceTag";

        public const string RentalContractsTagSystemName = "Financial.RentalContractsTag";

        public const string SaleSubscriptionsTagSystemName = "Financial.SubscriptionsTag";
    }

    public enum SupplierReferenceDuplicateCheckKind {
        Allow = 1,

        Disallow = 2,

        ShowWarning = 3,
    }

    public enum SurveySortProperty {
        SubmittedAt = 1,

        CreatedAt = 2,

        UpdatedAt = 3,
    }

    public enum SurveySubjectKind {
        None = 1,

        SalesOrder = 2,
    }

    public enum SurveyTypeSortProperty {
        SystemName = 1,

        DisplayName = 2,

        CreatedAt = 3,

        UpdatedAt = 4,
    }

    public enum TimeTrackerSortProperty {
        Description = 1,

        CreatedAt = 2,
    }

    /// <summary>
    /// Each value repeats its identifier's text exactly, as in SettlementChangedMessageTypes.
    /// Callers compile in the value, not the identifier, so renaming a constant leaves its string
    /// unchanged.
    /// </summary>
    public static class TimeTrackingSettingsConstants {
        public const string CategorySystemName = "TimeTrackingSettings";

        public const string LockWorklogsOnApprovedDays = "LockWorklogsOnApprovedDays";

        public const string PendingTimeTrackersMonthsShown = "PendingTimeTrackersMonthsShown";

        public const string StopPendingTrackersAtNight = "StopPendingTrackersAtNight";
    }

    /// <summary>
    /// The outcomes split by side: 2 and 3 concern the invoice, and 4 to 6 the sales order and its
    /// payment, with Success alone at 1.
    /// </summary>
    public enum TransferSalesOrderPaymentToInvoiceResultKind {
        Success = 1,

        InvoiceNotFound = 2,

        InvoicePaymentExists = 3,

        SalesOrderNotFound = 4,

        SalesOrderPaymentNotFound = 5,

        SalesOrderPaymentInvalidState = 6,
    }

    public enum UndoGiftCardDiscardingResultCode {
        Success = 1,

        GiftCardNotDiscarded = 2,
    }

    public enum UpdateDispatchResultCode {
        Success = 1,

        FoundDuplicates = 2,
    }

    public enum UpdateGiftCardAmountResultCode {
        Success = 1,

        GiftCardNotExists = 2,

        GiftCardIsSold = 3,

        GiftCardIsDiscarded = 4,
    }

    /// <summary>
    /// FailedToAllocateOnStock takes 2 here, as in UpdateSalesOrderResultCode, which pushes
    /// FoundDuplicates to 3. The dispatch, purchase delivery, purchase invoice, purchase order and
    /// quote update codes keep FoundDuplicates at 2.
    /// </summary>
    public enum UpdateInvoiceResultCode {
        Success = 1,

        FailedToAllocateOnStock = 2,

        FoundDuplicates = 3,
    }

    public enum UpdatePurchaseDeliveryResultCode {
        Success = 1,

        FoundDuplicates = 2,
    }

    public enum UpdatePurchaseInvoiceResultCode {
        Success = 1,

        FoundDuplicates = 2,
    }

    public enum UpdatePurchaseOrderResultCode {
        Success = 1,

        FoundDuplicates = 2,
    }

    public enum UpdateSalesOrderQuoteResultCode {
        Success = 1,

        FoundDuplicates = 2,
    }

    public enum UpdateSalesOrderResultCode {
        Success = 1,

        FailedToAllocateOnStock = 2,

        FoundDuplicates = 3,
    }

    public enum UsePreviousItemStockLocationKind {
        Never = 1,

        Always = 2,

        WhenConditionsMet = 3,
    }

    public enum UseStockLocationBehaviourIfOutOfStock {
        AlwaysCurrentOu = 1,

        AskIfOtherLocationShouldBeUsed = 2,

        AutoSelectAvailableOuLocation = 3,

        AutoSelectByPriority = 4,
    }

    public enum UserOrGroupKind {
        User = 1,

        Group = 2,
    }

    public enum WorklogsCreationResultCode {
        Created = 1,

        LockedDaysExist = 2,
    }

}
