/*
 * Plain data types for the financial service client: entity snapshots, result shapes, page
 * results, and command objects that implement marker interfaces from the core contract library.
 * Every member is an auto-property, so the only behaviour comes from the compiler. Required
 * members must be set in object initializers, and initializers supply starting values. List-typed
 * properties mostly start as empty lists, while scalars default to 0, false or null until set.
 * Types reach one another through properties: an OutgoingPayment leads to its invoices,
 * settlements, file content and appendixes, and several of those point back to the payment.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public partial class LoyaltyPointsResult
    {
        /// <summary>
        /// A plain int with no nullable wrapper, so a result created without setting it reports 0
        /// rather than an absent value.
        /// </summary>
        public System.Int32 PointsRecieved { get; set; }
    }

    public partial class LoyaltyPointsSourceItemReference
    {
        /// <summary>
        /// Both members are nullable, so a reference can be partly filled or empty. In
        /// LoyaltyPointsSourceItemReferenceModel below the same pair is non-nullable, and an unset
        /// id there reads as 0 instead of null.
        /// </summary>
        public System.Nullable<System.Int32> SourceItemId { get; set; }
        public System.Nullable<Qualara.Financial.Web.ServiceClients.LoyaltyPointsSourceItemKind> SourceItemKind { get; set; }
    }

    public partial class LoyaltyPointsSourceItemReferenceModel
    {
        /// <summary>
        /// The non-nullable counterpart of the reference type above. When converting from that
        /// type, a null id or kind has to be replaced by some value, because this type cannot hold
        /// null and an unset id here is 0.
        /// </summary>
        public System.Int32 SourceItemId { get; set; }
        public Qualara.Financial.Web.ServiceClients.LoyaltyPointsSourceItemKind SourceItemKind { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("LoyaltyPointsSpendingRecord Id={Id}")]
    public partial class LoyaltyPointsSpendingRecord
    {
        /// <summary>
        /// DebuggerDisplay makes a debugger show an instance as, for example,
        /// "LoyaltyPointsSpendingRecord Id=42", reading Id at display time. ChangeRecord has no
        /// initializer and stays null until assigned.
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.LoyaltyPointsChangeRecord ChangeRecord { get; set; }
        public System.Int32 Id { get; set; }
        /// <summary>
        /// The spending target is described by this id together with SpendingTargetKind. The two
        /// are set independently, and nothing in the type checks that they agree.
        /// </summary>
        public System.Int32 SpendingTargetEntityId { get; set; }
        public Qualara.Financial.Web.ServiceClients.LoyaltyPointsSpendingTargetKind SpendingTargetKind { get; set; }
    }

    public partial class LoyaltyPointsSpentPageResult :
        Qualara.Core.Contract.Api.Response.Result.IPageResult<Qualara.Financial.Web.ServiceClients.LoyaltyPointsSpendingRecord>
    {
        /// <summary>
        /// Starts as an empty List, so a freshly built page can be filled without a null check. A
        /// caller or deserializer can still assign null or a different IList implementation.
        /// </summary>
        public System.Collections.Generic.IList<Qualara.Financial.Web.ServiceClients.LoyaltyPointsSpendingRecord> Entries { get; set; }
            = new System.Collections.Generic.List<Qualara.Financial.Web.ServiceClients.LoyaltyPointsSpendingRecord>();
        /// <summary>
        /// Nullable, unlike the entry list, so a page may carry entries with no overall count. An
        /// unset count reads as null, not 0, and callers have to tell the two apart.
        /// </summary>
        public System.Nullable<System.Int32> OverallEntryCount { get; set; }
    }

    public partial class LoyaltyProductCategoryLink
    {
        /// <summary>
        /// This link type, LoyaltyProductLink and LoyaltySearchTagLink share one shape: their own
        /// Id plus the id of the linked item. None of them holds a reference back to an owning
        /// program.
        /// </summary>
        public System.Int32 Id { get; set; }
        public System.Int32 ProductCategoryId { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("LoyaltyProductLink Id={Id}")]
    public partial class LoyaltyProductLink
    {
        public System.Int32 Id { get; set; }
        public System.Int32 ProductId { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("LoyaltyProgram Id={Id} SystemName={SystemName}")]
    public partial class LoyaltyProgram
    {
        /// <summary>
        /// Each link collection on the program starts as its own empty list, so a new program has
        /// no links of any kind. Because the lists are separate, a program can list products
        /// without listing any product category, and the reverse.
        /// </summary>
        public System.Collections.Generic.IList<Qualara.Financial.Web.ServiceClients.LoyaltyActorGroupLink> ActorGroups { get; set; }
            = new System.Collections.Generic.List<Qualara.Financial.Web.ServiceClients.LoyaltyActorGroupLink>();
        public System.Collections.Generic.IList<Qualara.Financial.Web.ServiceClients.LoyaltyDebtorCategoryLink> DebtorCategories { get; set; }
            = new System.Collections.Generic.List<Qualara.Financial.Web.ServiceClients.LoyaltyDebtorCategoryLink>();
        public System.String DisplayName { get; set; }
        /// <summary>
        /// FromDate and ToDate are both nullable DateTimeOffset, so either end of the range may be
        /// left open. The type does not compare the two values.
        /// </summary>
        public System.Nullable<System.DateTimeOffset> FromDate { get; set; }
        public System.Int32 Id { get; set; }
        public System.Collections.Generic.IList<Qualara.Financial.Web.ServiceClients.LoyaltyProductCategoryLink> ProductCategories { get; set; }
            = new System.Collections.Generic.List<Qualara.Financial.Web.ServiceClients.LoyaltyProductCategoryLink>();
        public System.Collections.Generic.IList<Qualara.Financial.Web.ServiceClients.LoyaltyProductLink> Products { get; set; }
            = new System.Collections.Generic.List<Qualara.Financial.Web.ServiceClients.LoyaltyProductLink>();
        public System.Collections.Generic.IList<Qualara.Financial.Web.ServiceClients.LoyaltySearchTagLink> SearchTags { get; set; }
            = new System.Collections.Generic.List<Qualara.Financial.Web.ServiceClients.LoyaltySearchTagLink>();
        /// <summary>
        /// SystemName appears next to Id in the debugger text, for example "LoyaltyProgram Id=7
        /// SystemName=spring".
        /// </summary>
        public System.String SystemName { get; set; }
        public System.Nullable<System.DateTimeOffset> ToDate { get; set; }
    }

    public partial class LoyaltySearchTagLink
    {
        public System.Int32 Id { get; set; }
        public System.Int32 SearchTagId { get; set; }
    }

    public partial class MakeSalesOrderTypeDefaultForOrganizationalUnitCommand :
        Qualara.Core.Contract.Api.Commands.ICommand
    {
        /// <summary>
        /// Both ids are required members, so an object initializer that omits either one fails to
        /// compile. The compiler checks only that they were assigned, not their values.
        /// </summary>
        public required System.Int32 OrganizationalUnitId { get; set; }
        public required System.Int32 SalesOrderTypeId { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("ManualOutgoingPaymentEntry Id={Id}")]
    public partial class ManualOutgoingPaymentEntry
    {
        /// <summary>
        /// BankAccountDetails and FikDetails are plain references with no initializer, so either,
        /// both or neither may be set. The type itself does not force exactly one payment method.
        /// </summary>
        public System.Int32 ActorId { get; set; }
        /// <summary>
        /// Amount is decimal, which keeps base-ten values such as 0.10 exact, unlike double.
        /// </summary>
        public System.Decimal Amount { get; set; }
        public Qualara.Financial.Web.ServiceClients.BankAccountPaymentDetails BankAccountDetails { get; set; }
        public System.Nullable<System.DateTimeOffset> DueDate { get; set; }
        public Qualara.Financial.Web.ServiceClients.FikPaymentDetails FikDetails { get; set; }
        public System.Int32 Id { get; set; }
        public System.String InvoiceIdentifier { get; set; }
        public System.Int32 OrganizationalUnitId { get; set; }
        public System.String SupplierReference { get; set; }
    }

    public partial class ManualOutgoingPaymentEntryDetails
    {
        public System.Int32 ActorId { get; set; }
        public System.Decimal Amount { get; set; }
        /// <summary>
        /// In this details variant, the two payment-detail members and SupplierReference are
        /// wrapped in Optional. ActorId, Amount and OrganizationalUnitId are plain values that
        /// always hold something, 0 when unset.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.BankAccountPaymentDetails> BankAccountDetails { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.FikPaymentDetails> FikDetails { get; set; }
        public System.Int32 OrganizationalUnitId { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.String> SupplierReference { get; set; }
    }

    public partial class MarkGiftCardSoldCommand :
        Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Financial.Web.ServiceClients.MarkGiftCardSoldResultCode>
    {
        /// <summary>
        /// Implements ICommandWithResult with MarkGiftCardSoldResultCode as its type argument. Most
        /// commands in this namespace instead implement plain ICommand, which declares no result
        /// type.
        /// </summary>
        public required System.Int32 GiftCardId { get; set; }
    }

    public partial class MarkInvoicePaymentInProgressCommand :
        Qualara.Core.Contract.Api.Commands.ICommand
    {
        /// <summary>
        /// Only InvoiceId is required. PaymentInProgressAmount is Optional and can be left at its
        /// default when the command is built.
        /// </summary>
        public required System.Int32 InvoiceId { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Decimal> PaymentInProgressAmount { get; set; }
    }

    public partial class MarkInvoicesDeliveredByCommand :
        Qualara.Core.Contract.Api.Commands.ICommand
    {
        /// <summary>
        /// One DeliveredBy value applies to the whole InvoiceIds list, so marking invoices with
        /// different delivery kinds takes separate commands.
        /// </summary>
        public required Qualara.Financial.Web.ServiceClients.InvoiceDeliveredByKind DeliveredBy { get; set; }
        /// <summary>
        /// The list is required, so it must be assigned, but the type still accepts an empty list.
        /// </summary>
        public required System.Collections.Generic.IList<System.Int32> InvoiceIds { get; set; }
    }

    public partial class MarkOutgoingPaymentsExportedCommand :
        Qualara.Core.Contract.Api.Commands.ICommand
    {
        /// <summary>
        /// IReadOnlyList offers no Add or Remove through this property. A caller holding the
        /// underlying list object can still change its contents.
        /// </summary>
        public required System.Collections.Generic.IReadOnlyList<System.Int32> OutgoingPaymentIds { get; set; }
    }

    public partial class MarkPurchaseDeliveryFullyInvoicedCommand :
        Qualara.Core.Contract.Api.Commands.ICommand
    {
        public required System.Int32 PurchaseDeliveryId { get; set; }
    }

    public partial class MarkPurchaseOrderCompletedCommand :
        Qualara.Core.Contract.Api.Commands.ICommand
    {
        public required System.Int32 PurchaseOrderId { get; set; }
    }

    public partial class MarkSalesOrderClaimHandledManuallyCommand :
        Qualara.Core.Contract.Api.Commands.ICommand
    {
        public required System.Int32 ClaimId { get; set; }
    }

    public partial class MarkSalesOrderCompletedCommand :
        Qualara.Core.Contract.Api.Commands.ICommand
    {
        /// <summary>
        /// SalesOrderId is required but OnDoneMessageUpdate is Optional.
        /// MarkSalesOrderWorkDoneCommand below carries the same pair plus SupportBulkInvoicing.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.SalesOrderOnDoneMessageUpdate> OnDoneMessageUpdate { get; set; }
        public required System.Int32 SalesOrderId { get; set; }
    }

    public partial class MarkSalesOrderCompletedResult
    {
        /// <summary>
        /// Code has no initializer, so a result created without setting it holds the default value
        /// of MarkSalesOrderCompletedResultCode.
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.MarkSalesOrderCompletedResultCode Code { get; set; }
    }

    public partial class MarkSalesOrderPaymentCapturedCommand :
        Qualara.Core.Contract.Api.Commands.ICommand
    {
        /// <summary>
        /// Both ids are required, so a command naming only the sales order or only the invoice does
        /// not compile.
        /// </summary>
        public required System.Int32 InvoiceId { get; set; }
        public required System.Int32 SalesOrderId { get; set; }
    }

    public partial class MarkSalesOrderPaymentCapturedResult
    {
        /// <summary>
        /// Error is a string with no initializer and is null when unset. NonDiscardedInvoiceId is a
        /// plain int and reads 0 when unset, so a 0 here cannot be told apart from an id that was
        /// never assigned.
        /// </summary>
        public System.String Error { get; set; }
        public System.Int32 NonDiscardedInvoiceId { get; set; }
        public Qualara.Financial.Web.ServiceClients.MarkSalesOrderPaymentCapturedResultKind ResultKind { get; set; }
    }

    public partial class MarkSalesOrderProductRulesAppliedModelUpdate :
        Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Financial.Web.ServiceClients.SalesOrder>
    {
        /// <summary>
        /// Implements IModelUpdateContract over SalesOrder rather than ICommand, and carries only
        /// the required list of rule ids.
        /// </summary>
        public required System.Collections.Generic.IList<System.Int32> ProductRuleIds { get; set; }
    }

    public partial class MarkSalesOrderSupportBulkInvoicingCommand :
        Qualara.Core.Contract.Api.Commands.ICommand
    {
        public required System.Int32 SalesOrderId { get; set; }
    }

    public partial class MarkSalesOrdersWorkDoneCommand :
        Qualara.Core.Contract.Api.Commands.ICommand
    {
        /// <summary>
        /// SalesOrderIds is a required read-only list, and SupportBulkInvoicing is one Optional
        /// flag that covers every listed order.
        /// </summary>
        public required System.Collections.Generic.IReadOnlyList<System.Int32> SalesOrderIds { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Boolean> SupportBulkInvoicing { get; set; }
    }

    public partial class MarkSalesOrdersWorkDoneResult
    {
        /// <summary>
        /// A Dictionary keyed by int with one result kind per key. It has no initializer, so a new
        /// result holds null here, unlike the list properties in this namespace that start empty.
        /// </summary>
        public System.Collections.Generic.Dictionary<System.Int32, Qualara.Financial.Web.ServiceClients.MarkSalesOrdersWorkDoneResultKind> SalesOrderResults { get; set; }
    }

    public partial class MarkSalesOrderWorkDoneCommand :
        Qualara.Core.Contract.Api.Commands.ICommand
    {
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.SalesOrderOnDoneMessageUpdate> OnDoneMessageUpdate { get; set; }
        public required System.Int32 SalesOrderId { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Boolean> SupportBulkInvoicing { get; set; }
    }

    public partial class MatchSalesOrderClaimsCommand :
        Qualara.Core.Contract.Api.Commands.ICommand
    {
        /// <summary>
        /// CanOverwriteClaimSupplier is Optional, while the change list is required.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Boolean> CanOverwriteClaimSupplier { get; set; }
        /// <summary>
        /// The list element type is the IClaimMatchChange interface, so the list can hold instances
        /// of any class that implements it.
        /// </summary>
        public required System.Collections.Generic.IReadOnlyList<Qualara.Financial.Web.ServiceClients.IClaimMatchChange> Changes { get; set; }
    }

    public partial class MatchSalesOrderClaimsResult
    {
        /// <summary>
        /// Besides Code, the result returns two read-only id lists with no initializers, both null
        /// until assigned.
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.MatchSalesOrderClaimsResultCode Code { get; set; }
        public System.Collections.Generic.IReadOnlyList<System.Int32> PurchaseInvoiceItemIds { get; set; }
        public System.Collections.Generic.IReadOnlyList<System.Int32> SalesOrderItemIds { get; set; }
    }

    public partial class MoveInvoiceToDraftCommand :
        Qualara.Core.Contract.Api.Commands.ICommand
    {
        public required System.Int32 InvoiceId { get; set; }
    }

    public partial class MovePurchaseDeliveryToDraftCommand :
        Qualara.Core.Contract.Api.Commands.ICommand
    {
        public required System.Int32 PurchaseDeliveryId { get; set; }
    }

    public partial class MovePurchaseInvoiceToDraftCommand :
        Qualara.Core.Contract.Api.Commands.ICommand
    {
        public required System.Int32 PurchaseInvoiceId { get; set; }
    }

    public partial class MovePurchaseInvoiceToDraftResult
    {
        /// <summary>
        /// Kind holds the default of MovePurchaseInvoiceToDraftResultKind until set.
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.MovePurchaseInvoiceToDraftResultKind Kind { get; set; }
    }

    public partial class MovePurchaseOrderToDraftCommand :
        Qualara.Core.Contract.Api.Commands.ICommand
    {
        public required System.Int32 PurchaseOrderId { get; set; }
    }

    public partial class MoveSalesOrderQuoteToDraftCommand :
        Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        /// <summary>
        /// Declared as ICommandWithResult of Unit, as are OrderDiscountsOnLevelCommand,
        /// OrderLimitsOnLevelCommand and PauseSalesSubscriptionCommand. The other Move commands
        /// here implement ICommand.
        /// </summary>
        public required System.Int32 SalesOrderQuoteId { get; set; }
    }

    public partial class MoveToDraftCommand :
        Qualara.Core.Contract.Api.Commands.ICommand
    {
        /// <summary>
        /// The class name names no entity type, but its only member is a required SalesOrderId.
        /// </summary>
        public required System.Int32 SalesOrderId { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("MyDayApprovalRequest Id={Id}")]
    public partial class MyDayApprovalRequest
    {
        /// <summary>
        /// ApprovedInfo and DeleteInfo are not required, so an object initializer may leave them
        /// unset. RequestedInfo, UpTo and UserId below must be assigned.
        /// </summary>
        public Qualara.Core.Contract.Api.NullableTraceInfo ApprovedInfo { get; set; }
        public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; }
        public Qualara.Core.Contract.Api.NullableTraceInfo DeleteInfo { get; set; }
        public System.Int32 Id { get; set; }
        public required Qualara.Core.Contract.Api.NullableTraceInfo RequestedInfo { get; set; }
        public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; }
        /// <summary>
        /// UpTo is a non-nullable DateTimeOffset and required, so every request carries an explicit
        /// point in time together with its UTC offset.
        /// </summary>
        public required System.DateTimeOffset UpTo { get; set; }
        public required System.Int32 UserId { get; set; }
    }

    public partial class MyDayApprovalRequests
    {
        /// <summary>
        /// Three separate request references with no initializers. Any of them may be null, and
        /// each is set independently of the others.
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.MyDayApprovalRequest LastApprovedRequest { get; set; }
        public Qualara.Financial.Web.ServiceClients.MyDayApprovalRequest LastNotApprovedRequest { get; set; }
        public Qualara.Financial.Web.ServiceClients.MyDayApprovalRequest PreviousApprovedRequest { get; set; }
    }

    public partial class MyDaySummary
    {
        /// <summary>
        /// Entries uses the core GetListResult type and has no initializer, so it is null until
        /// set. GeneralTasks, by contrast, starts as an empty list.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Result.GetListResult<Qualara.Financial.Web.ServiceClients.MyDaySummaryEntry> Entries { get; set; }
        public System.Collections.Generic.IList<Qualara.Financial.Web.ServiceClients.GeneralTaskSummaryEntry> GeneralTasks { get; set; }
            = new System.Collections.Generic.List<Qualara.Financial.Web.ServiceClients.GeneralTaskSummaryEntry>();
        public Qualara.Financial.Web.ServiceClients.MyDayApprovalRequests LastRequests { get; set; }
    }

    public partial class MyDaySummaryEntry
    {
        /// <summary>
        /// Pairs a financial SalesOrder with a CalendarTask and TaskWorklog items from the
        /// scheduling client namespace. WorkLogs starts empty, while SalesOrder and Task start
        /// null.
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.SalesOrder SalesOrder { get; set; }
        public Qualara.Scheduling.Web.ServiceClients.CalendarTask Task { get; set; }
        public System.Collections.Generic.IList<Qualara.Scheduling.Web.ServiceClients.TaskWorklog> WorkLogs { get; set; }
            = new System.Collections.Generic.List<Qualara.Scheduling.Web.ServiceClients.TaskWorklog>();
    }

    public partial class NotInvoicedPurchaseOrderItemsMatchesResult
    {
        /// <summary>
        /// Starts empty, so a result with no matches can be enumerated without a null check.
        /// </summary>
        public System.Collections.Generic.IList<Qualara.Financial.Web.ServiceClients.PurchaseOrderItemsMatches> Matches { get; set; }
            = new System.Collections.Generic.List<Qualara.Financial.Web.ServiceClients.PurchaseOrderItemsMatches>();
    }

    public partial class NullablePurchaseInvoiceReference
    {
        /// <summary>
        /// A nullable id and a separate identifier string; either may be set without the other.
        /// </summary>
        public System.Nullable<System.Int32> PurchaseInvoiceId { get; set; }
        public System.String PurchaseInvoiceIdentifier { get; set; }
    }

    public partial class OperatorDescriptor
    {
        public System.Int32 UserId { get; set; }
    }

    public partial class OrderDiscountsOnLevelCommand :
        Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        public required System.Int32 LevelId { get; set; }
        public required System.Collections.Generic.IReadOnlyList<System.Int32> OrderedEntityIds { get; set; }
    }

    public partial class OrderLimitsOnLevelCommand :
        Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        public required System.Int32 LevelId { get; set; }
        public required System.Collections.Generic.IReadOnlyList<System.Int32> OrderedEntityIds { get; set; }
    }

    public partial class OrderPurchaseOrder :
        Qualara.Core.Contract.Api.Commands.ICommand
    {
        public required System.Int32 PurchaseOrderId { get; set; }
    }

    public partial class OrganizationalUnitSettings
    {
        /// <summary>
        /// Two plain ints that read 0 when unset.
        /// </summary>
        public System.Int32 BankAccountSetupId { get; set; }
        public System.Int32 OrganizationalUnitId { get; set; }
    }

    public partial class OriginalInvoice
    {
        /// <summary>
        /// A nullable InvoiceId sits beside an identifier string, plus a UseOriginalAppendix flag
        /// that is false unless set.
        /// </summary>
        public System.Nullable<System.Int32> InvoiceId { get; set; }
        public System.String InvoiceIdentifier { get; set; }
        public System.Boolean UseOriginalAppendix { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("OutgoingPayment Id={Id}")]
    public partial class OutgoingPayment
    {
        /// <summary>
        /// AccountingFlows is declared as IList, while Appendixes, ManualPaymentEntries and
        /// PurchaseInvoices below are concrete List. All four start empty.
        /// </summary>
        public System.Collections.Generic.IList<Qualara.Financial.Web.ServiceClients.OutgoingPaymentAccountingFlowRelation> AccountingFlows { get; set; }
            = new System.Collections.Generic.List<Qualara.Financial.Web.ServiceClients.OutgoingPaymentAccountingFlowRelation>();
        public Qualara.Financial.Web.ServiceClients.AccountingProcessingState AccountingProcessingState { get; set; }
        public Qualara.Financial.Web.ServiceClients.BankAccountNumber AccountTo { get; set; }
        public System.Decimal Amount { get; set; }
        public System.Collections.Generic.List<Qualara.Financial.Web.ServiceClients.OutgoingPaymentAppendix> Appendixes { get; set; }
            = new System.Collections.Generic.List<Qualara.Financial.Web.ServiceClients.OutgoingPaymentAppendix>();
        /// <summary>
        /// BatchId and ExportedDate are nullable, so a payment need not belong to a batch or carry
        /// an export date.
        /// </summary>
        public System.Nullable<System.Int32> BatchId { get; set; }
        public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; }
        public System.String DraftIdentifier { get; set; }
        public System.Nullable<System.DateTimeOffset> ExportedDate { get; set; }
        public Qualara.Financial.Web.ServiceClients.BankExportMode ExportMode { get; set; }
        /// <summary>
        /// File points to an OutgoingPaymentFileContent whose own OutgoingPayment property can
        /// point back here. The two references are set independently, so code building the pair
        /// sets both. Code that walks these properties recursively has to stop at objects it has
        /// already visited, or it can loop.
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.OutgoingPaymentFileContent File { get; set; }
        public System.Int32 Id { get; set; }
        public System.Collections.Generic.List<Qualara.Financial.Web.ServiceClients.ManualOutgoingPaymentEntry> ManualPaymentEntries { get; set; }
            = new System.Collections.Generic.List<Qualara.Financial.Web.ServiceClients.ManualOutgoingPaymentEntry>();
        public System.Int32 OrganizationalUnitId { get; set; }
        public System.Collections.Generic.List<Qualara.Financial.Web.ServiceClients.OutgoingPaymentPurchaseInvoice> PurchaseInvoices { get; set; }
            = new System.Collections.Generic.List<Qualara.Financial.Web.ServiceClients.OutgoingPaymentPurchaseInvoice>();
        public System.String SenderText { get; set; }
        public System.Int32 SupplierId { get; set; }
        public System.String SupplierText { get; set; }
        public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("OutgoingPaymentAccountingFlowRelation Id={Id}")]
    public partial class OutgoingPaymentAccountingFlowRelation
    {
        public System.DateTimeOffset CreatedAt { get; set; }
        /// <summary>
        /// DraftFlowId and State are required. CreatedAt and UpdatedAt are not, and they hold
        /// default(DateTimeOffset), which equals DateTimeOffset.MinValue, when left unset.
        /// </summary>
        public required System.Int32 DraftFlowId { get; set; }
        public System.Int32 Id { get; set; }
        /// <summary>
        /// The OutgoingPayment object and OutgoingPaymentId are separate auto-properties, so
        /// changing one leaves the other as it was.
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.OutgoingPayment OutgoingPayment { get; set; }
        public System.Int32 OutgoingPaymentId { get; set; }
        public required Qualara.Financial.Web.ServiceClients.AccountingDraftFlowRelationState State { get; set; }
        public System.DateTimeOffset UpdatedAt { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("OutgoingPaymentAppendix Id={Id}")]
    public partial class OutgoingPaymentAppendix
    {
        /// <summary>
        /// A plain int that is 0 when unset. Like the other child types, the appendix holds a back
        /// reference to its payment.
        /// </summary>
        public System.Int32 AccountingAppendixNumber { get; set; }
        public System.Int32 Id { get; set; }
        public Qualara.Financial.Web.ServiceClients.OutgoingPayment OutgoingPayment { get; set; }
    }

    public partial class OutgoingPaymentEntryDetails
    {
        public System.Nullable<System.DateTimeOffset> DueDate { get; set; }
        /// <summary>
        /// InvoiceIdentifier is required. Kind holds its type's default unless set, and
        /// ManualEntryDetails is Optional, wrapping the details type declared above.
        /// </summary>
        public required System.String InvoiceIdentifier { get; set; }
        public Qualara.Financial.Web.ServiceClients.CreateOutgoingPaymentEntryKind Kind { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.ManualOutgoingPaymentEntryDetails> ManualEntryDetails { get; set; }
    }

    public partial class OutgoingPaymentExportZeroOrNegativeLine
    {
        /// <summary>
        /// Holds invoice identifiers in one string property rather than a list.
        /// </summary>
        public System.String InvoiceIdentifiers { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("OutgoingPaymentFileContent Id={Id}")]
    public partial class OutgoingPaymentFileContent
    {
        public Qualara.Financial.Web.ServiceClients.BankAccountNumber AccountFrom { get; set; }
        /// <summary>
        /// The file body is kept in memory as a single string, alongside FileName and the Format
        /// value.
        /// </summary>
        public System.String Content { get; set; }
        public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; }
        public System.String FileName { get; set; }
        public Qualara.Financial.Web.ServiceClients.BankFileFormatKind Format { get; set; }
        public Qualara.Financial.Web.ServiceClients.IbanRequisites IbanRequisites { get; set; }
        public System.Int32 Id { get; set; }
        public Qualara.Financial.Web.ServiceClients.OutgoingPayment OutgoingPayment { get; set; }
        public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; }
    }

    public partial class OutgoingPaymentPageResult :
        Qualara.Core.Contract.Api.Response.Result.IPageResult<Qualara.Financial.Web.ServiceClients.OutgoingPayment>
    {
        public System.Collections.Generic.IList<Qualara.Financial.Web.ServiceClients.OutgoingPayment> Entries { get; set; }
            = new System.Collections.Generic.List<Qualara.Financial.Web.ServiceClients.OutgoingPayment>();
        public System.Nullable<System.Int32> OverallEntryCount { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("OutgoingPaymentPurchaseInvoice Id={Id}")]
    public partial class OutgoingPaymentPurchaseInvoice
    {
        /// <summary>
        /// The bank coordinates are separate strings next to the PaymentKind value. The type does
        /// not check which strings are filled for a given kind.
        /// </summary>
        public System.String BankAccountNumber { get; set; }
        public System.String BankIdentifierCode { get; set; }
        public System.String BankRegistrationNumber { get; set; }
        public System.Nullable<System.DateTimeOffset> DueDate { get; set; }
        public System.Int32 Id { get; set; }
        public System.String Identifier { get; set; }
        public System.String InternationalBankAccountNumber { get; set; }
        /// <summary>
        /// Invoice and Payment sit next to their ids, InvoiceId and PaymentId, and each
        /// object-and-id pair is set independently.
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.PurchaseInvoice Invoice { get; set; }
        public System.Int32 InvoiceId { get; set; }
        public System.Int32 OrganizationalUnitId { get; set; }
        public Qualara.Financial.Web.ServiceClients.OutgoingPayment Payment { get; set; }
        public System.Int32 PaymentId { get; set; }
        public Qualara.Financial.Web.ServiceClients.BankPaymentKind PaymentKind { get; set; }
        /// <summary>
        /// RemainingAmount is a stored decimal. Nothing here derives it from the Settlements list,
        /// which starts empty.
        /// </summary>
        public System.Decimal RemainingAmount { get; set; }
        public System.Collections.Generic.IList<Qualara.Financial.Web.ServiceClients.OutgoingPaymentPurchaseInvoiceSettlement> Settlements { get; set; }
            = new System.Collections.Generic.List<Qualara.Financial.Web.ServiceClients.OutgoingPaymentPurchaseInvoiceSettlement>();
        public Qualara.Financial.Web.ServiceClients.PurchaseInvoiceState State { get; set; }
        public System.Int32 SupplierId { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("OutgoingPaymentPurchaseInvoiceSettlement Id={Id}")]
    public partial class OutgoingPaymentPurchaseInvoiceSettlement
    {
        public System.Decimal Amount { get; set; }
        /// <summary>
        /// CreditNote and CreditNoteId are nullable, and the manual credit note fields are strings.
        /// A settlement can therefore refer to a stored credit note, carry manual text, or both;
        /// the type allows every combination.
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.PurchaseInvoice CreditNote { get; set; }
        public System.Nullable<System.Int32> CreditNoteId { get; set; }
        public System.Int32 Id { get; set; }
        /// <summary>
        /// Invoice here has type OutgoingPaymentPurchaseInvoice, not PurchaseInvoice, so a
        /// settlement hangs off the payment's invoice row.
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.OutgoingPaymentPurchaseInvoice Invoice { get; set; }
        public System.Int32 InvoiceId { get; set; }
        public System.String ManualCreditNoteIdentifier { get; set; }
        public System.String ManualCreditNoteSupplierReference { get; set; }
    }

    public partial class OutgoingPaymentsBookingResult
    {
        /// <summary>
        /// A read-only list of ints with no initializer, null until assigned.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<System.Int32> BookingBlockedFinancialAccountNumbers { get; set; }
        public Qualara.Financial.Web.ServiceClients.OutgoingPaymentsBookingResultKind Kind { get; set; }
    }

    public partial class OutgoingPaymentsFileContentResult
    {
        /// <summary>
        /// FileContents is a concrete List that starts empty, so a result that never receives a
        /// file can still be enumerated.
        /// </summary>
        public System.Collections.Generic.List<Qualara.Financial.Web.ServiceClients.PaymentsFileContent> FileContents { get; set; }
            = new System.Collections.Generic.List<Qualara.Financial.Web.ServiceClients.PaymentsFileContent>();
        public Qualara.Financial.Web.ServiceClients.OutgoingPaymentsFileContentResultKind ResultKind { get; set; }
    }

    public partial class OutgoingPaymentsInBatchesSummary
    {
        /// <summary>
        /// All three members are required, so each summary states its counts and dates explicitly.
        /// ExportedPaymentCount and the length of ExportedDates are separate values, and nothing
        /// ties them together.
        /// </summary>
        public required System.Collections.Generic.IReadOnlyList<System.DateTimeOffset> ExportedDates { get; set; }
        public required System.Int32 ExportedPaymentCount { get; set; }
        public required System.Int32 PaymentCount { get; set; }
    }

    public partial class OutgoingPaymentSortInfo
    {
        /// <summary>
        /// SortDirection comes from the core contract library, and SortProperty from this
        /// namespace.
        /// </summary>
        public Qualara.Core.Contract.Api.SortDirection SortDirection { get; set; }
        public Qualara.Financial.Web.ServiceClients.OutgoingPaymentSortProperty SortProperty { get; set; }
    }

    public partial class ParentSalesOrder
    {
        /// <summary>
        /// An identifier string and a nullable SalesOrderId, the same id-plus-identifier shape as
        /// NullablePurchaseInvoiceReference.
        /// </summary>
        public System.String Identifier { get; set; }
        public System.Nullable<System.Int32> SalesOrderId { get; set; }
    }

    public partial class ParsedSalesOrderMessage
    {
        /// <summary>
        /// Subject and Message are separate strings, both null until set.
        /// </summary>
        public System.String Message { get; set; }
        public System.String Subject { get; set; }
    }

    public partial class PartSaleError
    {
        /// <summary>
        /// InvoiceItem and ProductInstance use the core EntityDescriptor type. RemainingValue is a
        /// nullable decimal, so an error can carry no remaining value at all.
        /// </summary>
        public Qualara.Core.Contract.Api.EntityDescriptor InvoiceItem { get; set; }
        public Qualara.Financial.Web.ServiceClients.PartSaleErrorKind Kind { get; set; }
        public Qualara.Core.Contract.Api.EntityDescriptor ProductInstance { get; set; }
        public System.Nullable<System.Decimal> RemainingValue { get; set; }
    }

    public partial class PauseSalesSubscriptionCommand :
        Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        /// <summary>
        /// EntityId is the only member and is required, so the command cannot be built without it.
        /// </summary>
        public required System.Int32 EntityId { get; set; }
    }
}
