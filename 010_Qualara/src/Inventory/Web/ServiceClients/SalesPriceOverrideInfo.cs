namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a model of a sales price override
	/// </summary>
	public class SalesPriceOverrideInfo {
		/// <summary>
		/// Gets or sets the sales price amount.
		/// </summary>
		public decimal Amount { get; set; }

		/// <summary>
		/// Gets or sets the organizational unit identifier.
		/// </summary>
		public int OuId { get; set; }

		/// <summary>
		/// Gets or sets the sales price type.
		/// </summary>
		public SalesPriceType SalesPriceType { get; set; }
	}
}
