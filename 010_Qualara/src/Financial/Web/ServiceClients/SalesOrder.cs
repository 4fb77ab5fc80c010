/*
 * Models one sales order as a plain data object: customer, contacts, notes, states, totals and
 * many related collections, each exposed through public get and set accessors. The class has no
 * behavior beyond its constructor, which creates every collection property as an empty list.
 * Related objects such as items, attachments, claims and conversion records can refer back to a
 * SalesOrder through their own properties. Nothing here keeps those back references, or any id and
 * object pair, consistent with each other. Callers must assign them together.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients;
#nullable enable

/// <summary>
/// In the debugger an instance shows only its Id, so an unsaved order with Id 0 looks the same as
/// any other new order.
/// </summary>
[DebuggerDisplay("SalesOrder Id={Id}")]
public class SalesOrder : Core.Contract.Api.EavFields.IEavEntity, Qualara.Core.Contract.IDomainEntity {
	public AddressDescriptor? Address {
		get;
		set;
	}

	public bool AllowModifyingWhenReady {
		get;
		set;
	}
	public List<SalesOrderAppliedProductRule> AppliedProductRules {
		get;
		set;
	}
	public bool AwaitsDelivery {
		get;
		set;
	}
	public SalesOrderClaimState? ClaimState {
		get;
		set;
	}

	public int? CollectAtOrganizationalUnitId {
		get;
		set;
	}
	public ContactPerson? ContactPerson {
		get;
		set;
	}
	public SalesOrderConvertRecord? ConvertRecord {
		get;
		set;
	}
	/// <summary>
	/// This is declared non-nullable but gets no initializer, so it stays null until a caller
	/// assigns it.
	/// </summary>
	public SalesOrderConvertSource ConvertSource {
		get;
		set;
	}
	public ModificationInfo CreatedInfo {
		get;
		set;
	}
	public CurrencyInfo? Currency {
		get;
		set;
	}
	public SalesOrderActorDescriptor? Customer {
		get;
		set;
	}
	public string? CustomerReferenceNumber {
		get;
		set;
	}
	public List<SalesOrderCustomerSubscriptionReference> CustomerSubscriptions {
		get;
		set;
	}
	public DateTimeOffset? DeliveredAt {
		get;
		set;
	}
	public SalesOrderDispatchState DispatchState {
		get;
		set;
	}
	/// <summary>
	/// The field values start as an empty list in the constructor, so code can add to them without
	/// a null check unless a caller has replaced the list.
	/// </summary>
	public IList<EavFieldValue> EavFieldValues {
		get;
		set;
	}
	public string? Email {
		get;
		set;
	}
	public SalesOrderEPayPayment? EPayPayment {
		get;
		set;
	}
	public bool HasPendingTimeTracking {
		get;
		set;
	}
	public bool HasPendingTimeTrackingForCurrentUser {
		get;
		set;
	}
	public int Id {
		get;
		set;
	}

	public string Identifier {
		get;
		set;
	}

	public string? InternalNote {
		get;
		set;
	}
	public string? InternalNoteSource {
		get;
		set;
	}
	public DateTimeOffset? InvoiceDate {
		get;
		set;
	}
	public SalesOrderInvoiceState InvoiceState {
		get;
		set;
	}

	public bool IsCollected {
		get;
		set;
	}

	public bool IsCostPriceOrder {
		get;
		set;
	}

	public bool IsExemptVat {
		get;
		set;
	}

	public bool IsPaymentTermChangedManually {
		get;
		set;
	}

	public bool IsSignatureAutoApproved {
		get;
		set;
	}

	public bool IsStockUsed {
		get;
		set;
	}
	/// <summary>
	/// Nullable, so null means no upper limit was supplied. Nothing in this class checks
	/// TotalAmount against it.
	/// </summary>
	public decimal? MaxTotal {
		get;
		set;
	}

	public SalesOrderMetadataMismatchKind? MetadataMismatchError {
		get;
		set;
	}
	public int NumericIdentifier {
		get;
		set;
	}
	public SalesOrderCommunicationSettings? OnDoneMessage {
		get;
		set;
	}
	public OperatorDescriptor Operator {
		get;
		set;
	}
	public int OrganizationalUnitId {
		get;
		set;
	}
	public SalesActorDescriptor? OtherPayer {
		get;
		set;
	}


	public ParentSalesOrder? Parent {
		get;
		set;
	}

	public PaymentTermInfo? PaymentTerm {
		get;
		set;
	}
	public string? PhoneNumber {
		get;
		set;
	}

	public SalesOrderPlannedStateKind PlannedStateKind {
		get;
		set;
	}

	public SalesProductInstanceReference? ProductInstance {
		get;
		set;
	}

	public DateTimeOffset? PromisedCompletionDate {
		get;
		set;
	}

	public string? PublicNote {
		get;
		set;
	}
	public string? PublicNoteSource {
		get;
		set;
	}
	public SalesOrderReadiness Readiness {
		get;
		set;
	}
	/// <summary>
	/// The initializer leaves this null, so a new order has no requisition number until one is set.
	/// </summary>
	public string? RequisitionNumber {
		get;
		set;
	} = null!;

	public IList<string> RelatedInvoiceIdentifiers {
		get;
		set;
	}

	public List<SalesOrderProductInstanceRental> Rentals {
		get;
		set;
	}

	public ContactPerson? Requestor {
		get;
		set;
	}
	public List<SalesOrderAttachment> SalesOrderAttachments {
		get;
		set;
	}
	public List<SalesOrderCollectedRecord> SalesOrderCollectedRecords {
		get;
		set;
	}

	/// <summary>
	/// Items are held in a plain list in insertion order. Each SalesOrderItem has its own Order
	/// value, which this class neither sorts by nor checks.
	/// </summary>
	public IList<SalesOrderItem> SalesOrderItems {
		get;
		set;
	}

	/// <summary>
	/// The quote object and SalesOrderQuoteId are independent properties. Setting one does not
	/// update the other, so a changed quote needs both set.
	/// </summary>
	public SalesOrderQuote? SalesOrderQuote {
		get;
		set;
	}
	public int? SalesOrderQuoteId {
		get;
		set;
	}
	public SalesOrderTask? SalesOrderTask {
		get;
		set;
	}

	public int? ShipmondoShipmentId {
		get;
		set;
	}

	public int? SignatureMediaItemId {
		get;
		set;
	}
	public DateTimeOffset? SignedAt {
		get;
		set;
	}
	public SalesOrderState State {
		get;
		set;
	}

	public int? StockAppendixId {
		get;
		set;
	}
	public string? StockReservationError {
		get;
		set;
	}

	public string? Subject {
		get;
		set;
	}
	public bool SupportBulkInvoicing {
		get;
		set;
	}
	public List<SalesOrderTaskReference> Tasks {
		get;
		set;
	}
	public SalesOrderTasksStateKind TasksStateKind {
		get;
		set;
	}
	/// <summary>
	/// The four totals are stored values, not computed from SalesOrderItems. They change only when
	/// a caller sets them. For example, adding an item of amount 100 leaves TotalAmount unchanged.
	/// </summary>
	public decimal TotalAmount {
		get;
		set;
	}

	public decimal TotalAmountWithoutActionCodes {
		get;
		set;
	}

	public decimal TotalAmountWithoutActionCodesExcludeVat {
		get;
		set;
	}
	public decimal TotalAmountWithoutVat {
		get;
		set;
	}
	public SalesOrderType Type {
		get;
		set;
	}
	public Guid UniqueId {
		get;
		set;
	}
	public ModificationInfo UpdatedInfo {
		get;
		set;
	}

	/// <summary>
	/// Creates all nine collection properties as empty lists so that a new order can be filled or
	/// enumerated at once. Scalar and reference properties keep their defaults, so Id is 0 and most
	/// references are null.
	/// </summary>
	public SalesOrder() {
		AppliedProductRules = new List<SalesOrderAppliedProductRule>();
		CustomerSubscriptions = new List<SalesOrderCustomerSubscriptionReference>();
		EavFieldValues = new List<EavFieldValue>();
		RelatedInvoiceIdentifiers = new List<string>();
		Rentals = new List<SalesOrderProductInstanceRental>();
		SalesOrderAttachments = new List<SalesOrderAttachment>();
		SalesOrderCollectedRecords = new List<SalesOrderCollectedRecord>();
		SalesOrderItems = new List<SalesOrderItem>();
		Tasks = new List<SalesOrderTaskReference>();
	}
}
