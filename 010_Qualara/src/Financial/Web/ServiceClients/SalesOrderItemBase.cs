/*
 * Carries the pricing, amount, VAT, discount, inventory, location and state fields of a sales
 * order item. It has no parent order link, customer subscription, external identifier,
 * pending-delivery flag, or delivery, dispatch, invoiced and invoice-allocation quantities. It
 * does not inherit from SalesOrderItem, and SalesOrderItem does not inherit from it. A field added
 * or changed in one class therefore has to be repeated by hand in the other. Values are stored as
 * given, and the constructor creates the three discount lists as empty lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("SalesOrderItemBase Id={Id}")]
public class SalesOrderItemBase {
	/// <summary>
	/// The amounts are stored values, not computed from Price, Quantity or discounts. For example,
	/// setting Quantity from 1 to 2 leaves Amount unchanged.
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
	public SalesItemCalculatedDiscount? CalculatedDiscount {
		get;
		set;
	}
	/// <summary>
	/// Starts null despite its non-nullable type, so callers should set it before reading it.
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
	public IList<SalesItemDiscountReference> Discounts {
		get;
		set;
	}
	public IList<SalesItemExcludedAutomaticDiscount> ExcludedAutomaticDiscounts {
		get;
		set;
	}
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
	/// Required, so an object initializer must supply the item currency.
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
	/// The state object and StateId are separate properties, and changing one does not update the
	/// other.
	/// </summary>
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
	/// Creates the three discount lists as empty lists so a new item can take discounts without
	/// null checks.
	/// </summary>
	public SalesOrderItemBase() {
		Discounts = new List<SalesItemDiscountReference>();
		ExcludedAutomaticDiscounts = new List<SalesItemExcludedAutomaticDiscount>();
		IncludedManualDiscounts = new List<SalesItemIncludedManualDiscount>();
	}
}
