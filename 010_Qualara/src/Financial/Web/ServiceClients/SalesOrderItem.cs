/*
 * Models one line of a sales order: price, amounts, VAT, discounts, inventory data, stock
 * location, state, and quantities for delivery, dispatch, invoicing and invoice allocation. It is
 * a data holder with no calculations. Amounts and quantities are stored exactly as callers set
 * them. The constructor creates the three discount lists as empty lists. Several values come as an
 * object and id pair, such as SalesOrder and SalesOrderId or CustomerSubscription and
 * CustomerSubscriptionId, and the class does not keep either pair in agreement.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("SalesOrderItem Id={Id}")]
public class SalesOrderItem {
	/// <summary>
	/// The quantities are independent stored values. For example, Quantity 5 with InvoicedQuantity
	/// 2 is not turned into a remaining 3 anywhere in this class.
	/// </summary>
	public decimal AllocatedOnInvoiceQuantity {
		get;
		set;
	}

	/// <summary>
	/// Amount, AmountBeforeDiscount, AmountWithoutVat and VatAmount are not derived from Price,
	/// Quantity or the discount lists here. Any change to one must be matched by the caller.
	/// </summary>
	public decimal Amount {
		get;
		set;
	}

	public decimal AmountBeforeDiscount {
		get;
		set;
	}

	public decimal AmountWithoutVat {
		get;
		set;
	}
	public decimal? AwaitsDeliveryQuantity {
		get;
		set;
	}
	public SalesItemCalculatedDiscount? CalculatedDiscount {
		get;
		set;
	}
	/// <summary>
	/// Starts null despite its non-nullable type, so a new item has no cause reference until one is
	/// set.
	/// </summary>
	public string CauseReference {
		get;
		set;
	} = null!;
	public SaleContraAccountSettings? ContraAccountSettings {
		get;
		set;
	}
	public ModificationInfo CreatedInfo {
		get;
		set;
	}
	public CustomerSubscription? CustomerSubscription {
		get;
		set;
	}
	public int? CustomerSubscriptionId {
		get;
		set;
	}
	public decimal? DeliveredQuantity {
		get;
		set;
	}
	public IList<SalesItemDiscountReference> Discounts {
		get;
		set;
	}
	public decimal DispatchedQuantity {
		get;
		set;
	}
	public IList<SalesItemExcludedAutomaticDiscount> ExcludedAutomaticDiscounts {
		get;
		set;
	}
	public string? ExternalIdentifier {
		get;
		set;
	} = null!;
	public SalesItemFinancialData? FinancialData {
		get;
		set;
	}
	public FixedPriceGroup? FixedPriceGroup {
		get;
		set;
	}
	public bool ForceSaleAsNew {
		get;
		set;
	}

	public bool HasPendingDelivery {
		get;
		set;
	}

	public bool HasUsedVat {
		get;
		set;
	}
	public int Id {
		get;
		set;
	}
	public IList<SalesItemIncludedManualDiscount> IncludedManualDiscounts {
		get;
		set;
	}
	public string? InitialSaleIdentifier {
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

	public SalesItemInventoryData InventoryItemData {
		get;
		set;
	}
	public decimal InvoicedQuantity {
		get;
		set;
	}
	public bool IsCurrencyAmountPrimary {
		get;
		set;
	}
	public bool IsExemptDefaultVat {
		get;
		set;
	}
	public bool IsExemptVat {
		get;
		set;
	}
	public bool IsFinancialDataChangedManually {
		get;
		set;
	}
	public bool IsLocationChangedManually {
		get;
		set;
	}
	public bool IsPriceChangedManually {
		get;
		set;
	}
	public bool IsProductInstancePurchase {
		get;
		set;
	}
	/// <summary>
	/// Required in initializers, so an item cannot be built with an object initializer that leaves
	/// its currency out.
	/// </summary>
	public required CurrencyInfo ItemCurrency {
		get;
		set;
	}
	public StockLocation Location {
		get;
		set;
	}
	public decimal ManualDiscountAmount {
		get;
		set;
	}
	public int Order {
		get;
		set;
	}
	public decimal? OverpriceAmount {
		get;
		set;
	}
	public decimal Price {
		get;
		set;
	}
	public decimal PriceInCurrency {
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
	public decimal Quantity {
		get;
		set;
	}
	public RelatedItemData RelatedItem {
		get;
		set;
	}
	/// <summary>
	/// The parent order object and SalesOrderId are set separately. An item added to
	/// SalesOrder.SalesOrderItems does not get either one filled in automatically.
	/// </summary>
	public SalesOrder SalesOrder {
		get;
		set;
	}
	public int SalesOrderId {
		get;
		set;
	}
	public SalesOrderItemState State {
		get;
		set;
	}
	public int? StateId {
		get;
		set;
	}
	public decimal? SuggestedNetPrice {
		get;
		set;
	}
	public SuggestedNetPriceBehaviorKind? SuggestedNetPriceBehaviorKind {
		get;
		set;
	}
	public ModificationInfo UpdatedInfo {
		get;
		set;
	}
	public Guid Uuid {
		get;
		set;
	}
	public decimal VatAmount {
		get;
		set;
	}

	/// <summary>
	/// Creates the three discount lists as empty lists so a new item can take discounts at once.
	/// All other reference properties stay at their defaults.
	/// </summary>
	public SalesOrderItem() {
		Discounts = new List<SalesItemDiscountReference>();
		ExcludedAutomaticDiscounts = new List<SalesItemExcludedAutomaticDiscount>();
		IncludedManualDiscounts = new List<SalesItemIncludedManualDiscount>();
	}
}
