using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a delta update for aggregated print actions of a product into an organizational unit.
	/// </summary>
	public class SetProductAggregatedPrintUpdate : IModelUpdateContract<ProductUpdateModel> {
		/// <summary>
		/// Gets or sets the final aggregated display name of a product.
		/// </summary>
		public required string AggregatedDisplayName { get; set; }

		/// <summary>
		/// Gets or sets the final aggregated identifier of a product.
		/// </summary>
		public required string AggregatedIdentifier { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether a quantity is needed for printing when the
		/// product is added to an entry's sheet in the stock book.
		/// </summary>
		public required bool NeedPrintQuantity { get; set; }
	}
}
