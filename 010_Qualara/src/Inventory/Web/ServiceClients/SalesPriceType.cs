using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a lightweight model of a sales price type.
	/// </summary>
	[DebuggerDisplay("SalesPriceType Id={Id} SystemName={SystemName}")]
	public class SalesPriceType {
		/// <summary>
		/// Flag stored on the sales price type that marks whether it is applied as a discount. The
		/// model holds the value but nothing in this class acts on it.
		/// </summary>
		public bool ApplyAsDiscount { get; set; }

		/// <summary>
		/// Gets or sets the product display name.
		/// May be different for different <see cref="StockOrganizationalUnit"/>,
		/// therefore per OU <see cref="StockOrganizationalUnit"/> display name exist
		/// with the same code as this one.
		/// </summary>
		public string DisplayName { get; set; }

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Gets or sets the int price type kind.
		/// </summary>
		public IntervalSalesPriceTypePriorityKind IntervalPriorityKind { get; set; }

		/// <summary>
		/// Gets or sets the list of sales price type intervals.
		/// </summary>
		public List<SalesPriceTypeInterval> Intervals { get; set; }

		/// <summary>
		/// Gets or sets the int price type kind.
		/// </summary>
		public IntervalSalesPriceTypeScopeKind IntervalScopeKind { get; set; }

		/// <summary>
		/// Gets or sets a non-mandatory property indicating whether a this sales price type is marked as enabled.
		/// </summary>
		public bool IsEnabled { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is system.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is system; otherwise, <c>false</c>.
		/// </value>
		public bool IsSystem { get; set; }

		/// <summary>
		/// Gets or sets the sales price type used for calculation.
		/// </summary>
		public SalesPriceTypeKind Kind { get; set; }

		/// <summary>
		/// Gets or sets the override rules used to specify rules when sales price need to be overridden
		/// </summary>
		public IList<SalesPriceTypeOverrideRule> OverrideRules { get; set; }

		/// <summary>
		/// Gets or sets the source (main) price type.
		/// </summary>
		public SalesPriceType SourcePriceType { get; set; }

		/// <summary>
		/// Gets or sets the additional percentage to apply to the sales price of source price type when calculating sales price for current sales price type.
		/// </summary>
		public decimal? SourcePriceTypeAdditionalPercent { get; set; }

		/// <summary>
		/// Gets or sets the identifier of the source (main) sales price type used dynamically
		/// evaluate price by inheriting calculated price.
		/// </summary>
		/// <seealso cref="SystemName"/>
		public int? SourcePriceTypeId { get; set; }

		/// <summary>
		/// Gets or sets a list of sales price types stock organizational units
		/// </summary>
		public IList<SalesPriceTypeStockOrganizationalUnit> StockOrganizationalUnits { get; set; }

		/// <summary>
		/// Gets or sets the non-required kind of application for the net price of a product that is based on this price type and this presenter.
		/// </summary>
		public SuggestedNetPriceBehaviorKind? SuggestedNetPriceBehaviorKind { get; set; }

		/// <summary>
		/// Indicates whether update values by composed product items should be supported.
		/// </summary>
		public bool SupportUpdateValuesByComposedProductItems { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether sync override amounts with root OU amount.
		/// </summary>
		public bool SyncOverrideAmountsWithRootOuAmount { get; set; }

		/// <summary>
		/// Gets or sets the system name of the sales price type.
		/// </summary>
		/// <seealso cref="SourcePriceTypeId"/>
		public string SystemName { get; set; }

		/// <summary>
		/// Gets or sets the setting indicating whether we need to update the default amount for price type when we changing price for product on Stock OU.
		/// </summary>
		public bool UpdateRootOuAmountOnChange { get; set; }

		/// <summary>
		/// Indicates whether the main price should be updated by the source sales price type for all products.
		/// </summary>
		/// <seealso cref="SourcePriceTypeId"/>
		public bool UpdateValuesBySourcePriceType { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="SalesPriceType"/> class.
		/// </summary>
		public SalesPriceType() {
			// Start with empty collections so a new price type has no intervals, no override rules
			// and no stock unit links rather than null ones. A type with no intervals reads as an
			// empty list, so code that walks intervals, rules or units can loop without null
			// checks. These lists sit next to the SourcePriceTypeId and SourcePriceType
			// references; filling them does not set those references.
			Intervals = new List<SalesPriceTypeInterval>();
			// Override rules start empty, so when no rule applies the collection is empty and not
			// null.
			OverrideRules = new List<SalesPriceTypeOverrideRule>();
			// Stock unit links start empty. The type then carries no per-unit assignment until
			// entries are added.
			StockOrganizationalUnits = new List<SalesPriceTypeStockOrganizationalUnit>();
		}
	}
}
