using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a sales price type stock organizational unit data.
	/// </summary>
	[DebuggerDisplay("SalesPriceTypeStockOrganizationalUnit Id={Id}")]
	public class SalesPriceTypeStockOrganizationalUnit {
		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Gets or sets the sales price type.
		/// </summary>
		public SalesPriceType SalesPriceType { get; set; }

		/// <summary>
		/// Gets or sets the sales price type identifier.
		/// </summary>
		public int SalesPriceTypeId { get; set; }

		/// <summary>
		/// Gets or sets the stock organizational unit identifier.
		/// </summary>
		public int StockOrganizationalUnitId { get; set; }
	}
}
