using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a command that resets stock cost price to average availability based on provided entry IDs or filter.
	/// </summary>
	public class ResetStockCostPricesToAverageAvailabilityCommand : ICommand {
		/// <summary>
		/// Gets or sets the <see cref="EntryIds"/> instance containing draft entry IDs that should be passed as a command payload.
		/// </summary>
		public Optional<EntryIds> DraftEntryIds { get; set; }

		/// <summary>
		/// Gets or sets the filter that will be used to select draft entries.
		/// </summary>
		public required DraftEntryFilter Filter { get; set; }

		/// <summary>
		/// Gets or sets an identifier of a stock draft for that cost prices should be updated for product draft entries.
		/// </summary>
		public required int StockDraftId { get; set; }
	}
}
