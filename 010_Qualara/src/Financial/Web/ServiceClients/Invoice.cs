/*
 * Data shape of an invoice exchanged with the financial service: identity, customer and payer,
 * addressing, payment terms and due date, totals with and without VAT and action codes, booking
 * and accounting state, stock appendix links, and child collections for items, accounting flows,
 * subscriptions and rentals.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("Invoice Id={Id}")]
public class Invoice
{
	public int? AccountingAppendixNumber { get; set; }

	public string AccountingBookingErrorMessage { get; set; } = default!;

	/// <summary>
	/// Collections start empty rather than null; each InvoiceAccountingFlowRelation also points
	/// back to its invoice through Invoice and InvoiceId.
	/// </summary>
	public IList<InvoiceAccountingFlowRelation> AccountingFlows { get; set; } = new List<InvoiceAccountingFlowRelation>();

	public AccountingProcessingState AccountingProcessingState { get; set; }

	public AddressDescriptor Address { get; set; } = default!;

	public bool AreEanRequisitesChangedManually { get; set; }

	public DateTimeOffset? BookedAt { get; set; }

	public string? BookingErrorMessage { get; set; }

	/// <summary>
	/// Nullable, so an invoice may carry no booking state at all, unlike the non-nullable State and
	/// AccountingProcessingState.
	/// </summary>
	public InvoiceBookingState? BookingState { get; set; }

	public ContactPerson? ContactPerson { get; set; } = default!;

	public InvoiceConvertSource? ConvertSource { get; set; } = default!;

	public string? CreatedByDisplayName { get; set; } = default!;

	public ModificationInfo CreatedInfo { get; set; } = default!;

	public CurrencyInfo Currency { get; set; } = default!;

	public CustomerDescriptor? Customer { get; set; } = default!;

	public int? CustomerAccountNumber { get; set; }

	public string? CustomerReferenceNumber { get; set; }

	public List<InvoiceCustomerSubscriptionReference> CustomerSubscriptions { get; set; } = new List<InvoiceCustomerSubscriptionReference>();

	public InvoiceDeliveredByKind DeliveredBy { get; set; }

	public int? EanRequisitionId { get; set; }

	public string Email { get; set; }

	public string? ExternalCreatedBy { get; set; } = default!;

	public int Id { get; set; }

	public string Identifier { get; set; }

	public string? InternalNote { get; set; } = default!;

	public string? InternalNoteSource { get; set; } = default!;

	public DateTimeOffset? InvoiceDate { get; set; }

	public InvoiceEPayPayment InvoiceEPayPayment { get; set; } = default!;

	public IList<InvoiceItem> InvoiceItems { get; set; } = new List<InvoiceItem>();

	public bool IsCostPriceInvoice { get; set; }

	public bool IsCreditNote { get; set; }

	public bool IsExemptVat { get; set; }

	public bool IsPaymentBlocked { get; set; }

	/// <summary>
	/// Plain flag stored next to PaymentDueDate; this class does not tie the two together.
	/// </summary>
	public bool IsPaymentDueDateChangedManually { get; set; }

	public bool IsPaymentTermChangedManually { get; set; }

	public bool IsStockUsed { get; set; }

	/// <summary>
	/// Stock and non-stock appendix ids are both nullable, so either, both or neither may be set.
	/// </summary>
	public int? NonStockAppendixId { get; set; }

	public int NumericIdentifier { get; set; }

	public OperatorDescriptor Operator { get; set; } = default!;

	public int OrganizationalUnitId { get; set; }

	/// <summary>
	/// Nullable reference; null when no original invoice is attached.
	/// </summary>
	public OriginalInvoice? OriginalInvoice { get; set; } = default!;

	public CustomerDescriptor? OtherPayer { get; set; } = default!;

	public DateTimeOffset? PaymentDueDate { get; set; }

	/// <summary>
	/// Numeric and nullable, so it is absent until assigned; it is separate from Identifier and
	/// NumericIdentifier.
	/// </summary>
	public long? PaymentIdentifier { get; set; }

	public decimal PaymentInProgressAmount { get; set; }

	public PaymentTermInfo PaymentTerm { get; set; } = default!;

	public string PhoneNumber { get; set; }

	public SalesProductInstanceReference ProductInstance { get; set; } = default!;

	public string PublicNote { get; set; } = default!;

	public string PublicNoteSource { get; set; } = default!;

	public DateTimeOffset? ReBookedAt { get; set; }

	/// <summary>
	/// Stored value only; this class does not derive RemainingAmount from TotalAmount or
	/// PaymentInProgressAmount.
	/// </summary>
	public decimal RemainingAmount { get; set; }

	public List<InvoiceProductInstanceRental> Rentals { get; set; } = new List<InvoiceProductInstanceRental>();

	public ContactPerson Requestor { get; set; } = default!;

	public string RequisitionNumber { get; set; }

	public bool SkipAutomaticDispatching { get; set; }

	public InvoiceState State { get; set; }

	public int? StockAppendixId { get; set; }

	public string? StockReservationError { get; set; }

	public string Subject { get; set; } = default!;

	public IList<SalesSubscriptionHistoricRecord> SubscriptionHistoricRecords { get; set; } = new List<SalesSubscriptionHistoricRecord>();

	/// <summary>
	/// Four totals follow: with or without VAT, and with or without action codes, each stored
	/// independently.
	/// </summary>
	public decimal TotalAmount { get; set; }

	public decimal TotalAmountExcludeVat { get; set; }

	public decimal TotalAmountWithoutActionCodes { get; set; }

	public decimal TotalAmountWithoutActionCodesExcludeVat { get; set; }

	/// <summary>
	/// Guid kept apart from the integer Id and the string Identifier.
	/// </summary>
	public Guid UniqueId { get; set; }

	public ModificationInfo UpdatedInfo { get; set; } = default!;
}
