using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a sources of a revoke reserve.
	/// </summary>
	public class RevokeReserveSource {
		/// <summary>
		/// Gets or sets an external reference.
		/// </summary>
		public Optional<ExternalStockEntryReference> ExternalReference { get; set; }
		
		/// <summary>
		/// Gets or sets a value indicating whether a revocation is forced (e.g. due to stock corrections, where reservations may not revoke automatically due to missing information) 
		/// </summary>
		public Optional<bool> ForceRevokeApplied { get; set; }

		/// <summary>
		/// Gets or sets the kind.
		/// </summary>
		public StockReservationKind Kind { get; set; }

		/// <summary>
		/// Gets or sets the organizational unit identifier.
		/// </summary>
		public int OrganizationalUnitId { get; set; }

		/// <summary>
		/// Gets or sets the product location identifier.
		/// </summary>
		public int ProductLocationId { get; set; }

		/// <summary>
		/// Gets or sets the quantity.
		/// </summary>
		public decimal Quantity { get; set; }

		/// <summary>
		/// Gets or sets the sales price.
		/// </summary>
		public decimal SalesPrice { get; set; }

		/// <summary>
		/// Gets or sets the stock item.
		/// </summary>
		public StockItem StockItem { get; set; }
	}
}
