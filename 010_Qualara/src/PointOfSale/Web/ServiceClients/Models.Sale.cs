/*
 * Data shape of a sale and its acquisition info. Collections hold items, return items and their
 * bundle parts, supplements and grouping sources, as well as payments, payment operations and
 * referenced charges. Scalar members carry identity, state, notes, print preferences and stored
 * totals. No member computes anything.
 */
using System.Collections.Generic;
using System;
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// The debugger shows each instance by its Id, for example Sale Id=42.
/// </summary>
[DebuggerDisplay("Sale Id={Id}")]
public class Sale
{
	/// <summary>
	/// Sets all fifteen lists to empty ones, so a new Sale can be enumerated or appended to without
	/// null checks. Any setter can still replace a list.
	/// </summary>
	public Sale()
	{
		CardReaderOperations = new List<CardReaderSaleOperation>();
		ConversionSources = new List<SaleConvertSource>();
		ItemBundleParts = new List<SaleItemBundlePart>();
		ItemDiscounts = new List<SaleDiscountInfo>();
		ItemGroupingSources = new List<SaleItemGroupingSource>();
		Items = new List<SaleItem>();
		ItemSupplements = new List<SaleItemSupplement>();
		MobilePayOperations = new List<SaleMobilePayOperation>();
		ReferencedCharges = new List<SaleReferencedCharge>();
		RegularPayments = new List<RegularSalePayment>();
		ReturnItemGroupingSources = new List<SaleReturnItemGroupingSource>();
		ReturnItemItemBundleParts = new List<SaleReturnItemBundlePart>();
		ReturnItems = new List<SaleReturnItem>();
		ReturnItemSupplements = new List<SaleReturnItemSupplement>();
		SpecificPayments = new List<SpecificSalePayment>();
	}

	/// <summary>
	/// Members initialised with null! start as null despite their non-nullable type, and must be
	/// assigned before they are read.
	/// </summary>
	public SaleAcquisitionInfo AcquisitionInfo { get; set; } = null!;

	public string? AuxiliaryEmail { get; set; }

	public List<CardReaderSaleOperation> CardReaderOperations { get; set; }

	public CashRegister CashRegister { get; set; } = null!;

	public SaleCharges Charges { get; set; } = null!;

	/// <summary>
	/// Both completion members are nullable and stay null until set.
	/// </summary>
	public DateTimeOffset? CompletedAt { get; set; }

	public int? CompletedOnAgentProfileId { get; set; }

	public List<SaleConvertSource> ConversionSources { get; set; }

	public SaleConvertTarget ConvertTarget { get; set; } = null!;

	public ModificationInfo CreatedInfo { get; set; } = null!;

	public SaleCustomer Customer { get; set; } = null!;

	public NullableTraceInfo? DeliveredInfo { get; set; }

	public DateTimeOffset? FinancialDate { get; set; }

	public bool ForcePrintReceiptIfPossible { get; set; }

	public SaleGlobalDiscount GlobalDiscount { get; set; } = null!;

	public int Id { get; set; }

	/// <summary>
	/// Identifier and IdentifierNumeric are stored separately; this type derives neither from Id.
	/// </summary>
	public string Identifier { get; set; } = null!;

	public int IdentifierNumeric { get; set; }

	/// <summary>
	/// Each note has a plain-text twin stored beside it. Nothing here keeps the pair in step, so
	/// update both together.
	/// </summary>
	public string? InternalNote { get; set; }

	public string? InternalNotePlainText { get; set; }

	/// <summary>
	/// Three independent preference flags; this type lets any combination be set.
	/// </summary>
	public bool IsPrintAsInvoicePreferred { get; set; }

	public bool IsPrintReceiptPreferred { get; set; }

	public bool IsSendInvoiceEmailPreferred { get; set; }

	public List<SaleItemBundlePart> ItemBundleParts { get; set; }

	public List<SaleDiscountInfo> ItemDiscounts { get; set; }

	public List<SaleItemGroupingSource> ItemGroupingSources { get; set; }

	public List<SaleItem> Items { get; set; }

	public List<SaleItemSupplement> ItemSupplements { get; set; }

	public DateTimeOffset? MarkedForAutomaticCompleteAt { get; set; }

	public NullableTraceInfo? MarkedInDeliveryInfo { get; set; }

	public List<SaleMobilePayOperation> MobilePayOperations { get; set; }

	public int? NonStockAppendixId { get; set; }

	public int? NumberInPeriod { get; set; }

	public DateTimeOffset? OfflineCreatedAt { get; set; }

	public string? OfflineIdentifier { get; set; }

	public int OperatorId { get; set; }

	public string OperatorName { get; set; } = null!;

	public DateTimeOffset? PaymentDueDate { get; set; }

	public string? PublicNote { get; set; }

	public string? PublicNotePlainText { get; set; }

	/// <summary>
	/// Receipt is nullable, unlike most single-object members here, which use null!.
	/// </summary>
	public SaleReceipt? Receipt { get; set; }

	public List<SaleReferencedCharge> ReferencedCharges { get; set; }

	public SaleRefundCouponReference? RefundCouponReference { get; set; }

	public List<RegularSalePayment> RegularPayments { get; set; }

	public List<SaleReturnItemGroupingSource> ReturnItemGroupingSources { get; set; }

	public List<SaleReturnItemBundlePart> ReturnItemItemBundleParts { get; set; }

	public List<SaleReturnItem> ReturnItems { get; set; }

	public List<SaleReturnItemSupplement> ReturnItemSupplements { get; set; }

	public List<SpecificSalePayment> SpecificPayments { get; set; }

	public SaleState State { get; set; }

	public int? StockAppendixId { get; set; }

	/// <summary>
	/// The three totals are plain stored values. This type does not derive one from another, or
	/// from the item and payment lists, so changing items does not update them.
	/// </summary>
	public decimal Total { get; set; }

	public decimal TotalWithDiscount { get; set; }

	public decimal TotalWithReferencedCharges { get; set; }

	public ModificationInfo UpdatedInfo { get; set; } = null!;

	public int? UserSelectedReportId { get; set; }
}

/// <summary>
/// Acquisition kind, delivery state and an optional planned date for the sale.
/// </summary>
public class SaleAcquisitionInfo
{
	public SaleAcquisitionKind AcquisitionKind { get; set; }

	public SaleDeliveryState DeliveryState { get; set; }

	public DateTimeOffset? PlannedAcquisitionDate { get; set; }
}
