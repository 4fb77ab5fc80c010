namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents an internal result object of setting current sales price type for product.
	/// </summary>
	public class SetCurrentSalesPriceTypeResult {
		/// <summary>
		/// Gets or sets the code.
		/// </summary>
		public SetCurrentSalesPriceTypeResultCode Code { get; set; }

		/// <summary>
		/// Gets or sets the entity identifier.
		/// </summary>
		public int EntityId { get; set; }

		/// <summary>
		/// Gets or sets the organizational unit identifier.
		/// </summary>
		public int OrganizationalUnitId { get; set; }

		/// <summary>
		/// Gets or sets the sales price type identifier.
		/// </summary>
		public int SalesPriceTypeId { get; set; }
	}
}
