using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents the main sales price type override rule data.
	/// </summary>
	[DebuggerDisplay("SalesPriceTypeOverrideRule Id={Id}")]
	public class SalesPriceTypeOverrideRule {
		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Gets or sets the kind.
		/// </summary>
		public SalesPriceOverrideRuleKind Kind { get; set; }

		/// <summary>
		/// Gets or sets the override sales price type.
		/// </summary>
		public SalesPriceType OverrideSalesPriceType { get; set; }

		/// <summary>
		/// Gets or sets the override sales price type identifier.
		/// </summary>
		public int OverrideSalesPriceTypeId { get; set; }

		/// <summary>
		/// Gets or sets the sales price type identifier.
		/// </summary>
		public int SalesPriceTypeId { get; set; }

		/// <summary>
		/// Gets or sets the stock ou identifier.
		/// </summary>
		public int StockOuId { get; set; }

		/// <summary>
		/// Gets or sets the identifier of the stock ou that must be checked if a main product instance sale price exists.
		/// </summary>
		public int StockOuIdToCheck { get; set; }
	}
}
