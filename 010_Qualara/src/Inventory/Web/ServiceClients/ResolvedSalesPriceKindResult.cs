namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a response that contains resolved sales price kinds of given products in the purchase catalog.
	/// </summary>
	public class ResolvedSalesPriceKindResult {
		/// <summary>
		/// Gets or sets the resolved sales price kind.
		/// </summary>
		public StockTransferEntrySalesPriceKind Kind { get; set; }
	}
}
