/*
 * Declares inventory named values only: enums for sort keys, for stock allocation, price and
 * rental outcomes and for communication workflow states, plus constants for bar code lengths,
 * workflow step variables and workflow limits. There are no methods or state. Four enums start at
 * 0 (CommunicationResultKind, CommunicationWorkflowSortProperty, CommunicationWorkflowStepState
 * and CompleteCommunicationStepResultKind), so for them default(T) is a named member. For example,
 * an unset CompleteCommunicationStepResultKind reads as InvalidPreviousState. The rest start at 1,
 * so 0 names nothing in them. CommunicationKind is the only [Flags] enum.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    using System;
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.Response.Result;

    public enum AdjustStockItemCostPricesResultCode {
        Requested = 1,

        NothingToAdjust = 2,
    }

    public enum AggregatedInventoryEntrySortProperty {
        StockDate = 1,

        AppendixNo = 2,

        SourceKind = 3,

        SourceIdentifier = 4,

        AlternativeAppendixNumber = 5,

        CreatedAt = 6,

        CostAmount = 7,

        SalesAmount = 8,

        CategoryIdentifier = 9,

        EffectiveFinancialDate = 10,

        SalesAmountBeforeDiscount = 11,

        DiscountAmount = 12,

        FinancialDate = 13,

        MainSupplierIdentifier = 14,
    }

    public enum AllocateReserveResultCode {
        Success = 1,

        LowStock = 2,

        OutOfStock = 3,

        StockItemNotExists = 4,

        UserDefinedPriceMissing = 5,

        InstanceExtremelyOutOfStock = 6,

        InstanceIsRented = 7,
    }

    /// <summary>
    /// Shares Success = 1 with AllocateReservesResultCode but names code 2 ReservationFailed
    /// instead of Failed. DifferentStockMetadataRecordsAreUsed is 3 in all three plural allocation
    /// enums.
    /// </summary>
    public enum AllocateReservesAndReturnReservesResultCode {
        Success = 1,

        ReservationFailed = 2,

        DifferentStockMetadataRecordsAreUsed = 3,
    }

    public enum AllocateReservesResultCode {
        Success = 1,

        Failed = 2,

        DifferentStockMetadataRecordsAreUsed = 3,
    }

    public enum AllocateReturnReserveResultCode {
        Success = 1,

        StockItemNotExists = 2,
    }

    public enum AllocateReturnReservesResultCode {
        Success = 1,

        Failed = 2,

        DifferentStockMetadataRecordsAreUsed = 3,
    }

    public enum ApproveAndSendMessagesResultKind {
        SendingStarted = 1,
    }

    public enum BarCodeOwnerKind {
        Product = 1,

        ProductVariant = 2,

        ProductInstance = 3,
    }

    /// <summary>
    /// CompleteUpnBarCodeLength is 13. An 11-character code with LeadingTwoZeroes in front, or a
    /// 12-character code with LeadingOneZero in front, reaches 13 characters.
    /// </summary>
    public static class BarCodeUpnConstants {
        public const int CompleteUpnBarCodeLength = 13;

        public const int IncompleteUpnBarCodeLength11 = 11;

        public const int IncompleteUpnBarCodeLength12 = 12;

        public const string LeadingOneZero = "0";

        public const string LeadingTwoZeroes = "00";
    }

    public enum BarcodeKind {
        Code128b = 1,
    }

    public enum BlockedCostPriceAdjustmentSortProperty {
        CreatedAt = 1,

        ApprovedAt = 2,

        DeclinedAt = 3,

        StockDate = 4,
    }

    public enum BookStockDraftEntriesResultCode {
        Started = 1,

        ValidationFailed = 2,

        PendingRequisitionExists = 3,
    }

    public enum BookingOperationCostPriceAdjustmentsMode {
        PerEntry = 1,

        PerProduct = 2,
    }

    public enum CancelProductInstanceRentalResultKind {
        Success = 1,

        NotFound = 2,
    }

    public enum CancelUpdateBySourcePriceTypeResultCode {
        Success = 1,

        SalesPriceNotInUpdateMode = 2,
    }

    /// <summary>
    /// Not marked [Flags]. OR-ing the two members gives 3, which names no member and which ToString
    /// prints as "3".
    /// </summary>
    public enum CashRegisterProductProjectionProperties {
        AttributeValues = 1,

        CurrentSalesPriceWithoutVat = 2,
    }

    public enum ClearSalesPriceResultCode {
        Success = 1,

        SalesPriceNotDefined = 2,

        SalesPriceIsUsedAsCurrent = 3,

        ActionNotSupportedForEntity = 4,

        ProductNotExists = 5,

        SalesPriceIsUpdatedBySourcePriceType = 6,
    }

    /// <summary>
    /// The members are powers of two under [Flags], so Sms | Email is 3 and ToString gives "Sms,
    /// Email". Test one channel with HasFlag or a mask, since an equality check against Email fails
    /// for 3.
    /// </summary>
    [Flags]
    public enum CommunicationKind {
        Sms = 1,

        Email = 2,
    }

    /// <summary>
    /// Values 0 to 6 match CommunicationWorkflowStepState, which then inserts Approved at 7.
    /// BlockedByCustomerCommunicationSettings is therefore 7 here and 8 there, and NothingToSend is
    /// 8 here and 12 there, so map by name.
    /// </summary>
    public enum CommunicationResultKind {
        None = 0,

        Sent = 1,

        Failed = 2,

        Completed = 3,

        FailedOnComplete = 4,

        Cancelled = 5,

        Enqueued = 6,

        BlockedByCustomerCommunicationSettings = 7,

        NothingToSend = 8,
    }

    public enum CommunicationWorkflowMessageApprovalPolicy {
        ManualApproveRequired = 1,

        ApproveAutomatically = 2,
    }

    public enum CommunicationWorkflowMessageSortProperty {
        ProductInstance = 1,

        WorkflowType = 2,

        State = 3,

        SentAt = 4,

        ApprovedAt = 5,

        ProductInstanceSerialNumber = 6,

        CompletedAt = 7,
    }

    /// <summary>
    /// Starts at 0, so an unset sort value means ProductInstance.
    /// CommunicationWorkflowMessageSortProperty numbers ProductInstance, WorkflowType and State
    /// from 1, so values cannot be cast between the two.
    /// </summary>
    public enum CommunicationWorkflowSortProperty {
        ProductInstance = 0,

        WorkflowType = 1,

        State = 2,
    }

    public enum CommunicationWorkflowState {
        Actual = 1,

        Discontinued = 2,
    }

    public enum CommunicationWorkflowStepState {
        None = 0,

        Sent = 1,

        Failed = 2,

        Completed = 3,

        FailedOnComplete = 4,

        Cancelled = 5,

        Enqueued = 6,

        Approved = 7,

        BlockedByCustomerCommunicationSettings = 8,

        SmsSettingsMissingForStep = 9,

        EmailOrReportSettingsMissingForStep = 10,

        NotSupportedCustomerPreferredCommunication = 11,

        NothingToSend = 12,
    }

    /// <summary>
    /// Each value repeats its identifier's text exactly.
    /// </summary>
    public static class CommunicationWorkflowStepVariables {
        public const string CurrentDate = "CurrentDate";

        public const string CustomerFullName = "CustomerFullName";

        public const string CustomerIdentifier = "CustomerIdentifier";

        public const string DisplayName = "DisplayName";

        public const string ExternalNumber = "ExternalNumber";

        public const string Identifier = "Identifier";

        public const string RegistrationNumber = "RegistrationNumber";

        public const string SerialNumber = "SerialNumber";
    }

    public enum CommunicationWorkflowTypeUsageKind {
        UseInCommunicationWorkflow = 1,
    }

    public static class CommunicationWorkflowsConstants {
        public const int DefaultReviewForDaysAhead = 14;

        public const int MaxItemsForToggleAll = 100;
    }

    /// <summary>
    /// InvalidPreviousState is 0, so a result left at default reads as this failure rather than as
    /// CompletedWithResult, which is 3.
    /// </summary>
    public enum CompleteCommunicationStepResultKind {
        InvalidPreviousState = 0,

        CustomerDoesntHaveContactInfo = 1,

        CouldNotCommunicateToCustomer = 2,

        CompletedWithResult = 3,
    }

    public enum ComposeCustomerMessageFailureKind {
        SmsSettingsMissing = 1,

        EmailOrReportSettingsMissing = 2,

        NotSupportedPreferredCommunication = 3,
    }

}
