using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a sales price update exclusion model.
	/// </summary>
	[DebuggerDisplay("SalesPriceUpdateExclusion Id={Id}")]
	public class SalesPriceUpdateExclusion {
		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Gets or sets the stock draft entry identifier.
		/// </summary>
		public int StockDraftEntryId { get; set; }
	}
}
