using System;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a command that reverts stock draft entries.
	/// </summary>
	public class RevertStockDraftEntriesCommand : ICommand {
		/// <summary>
		/// Gets or sets the date (only date part) if a given date took place in the past
		/// or datetime of a given date in case if it's today.
		/// </summary>
		public required DateTimeOffset FromDate { get; set; }

		/// <summary>
		/// Gets or sets the organizational unit identifier.
		/// </summary>
		public required int OrganizationalUnitId { get; set; }

		/// <summary>
		/// Gets or sets the stock draft identifier.
		/// </summary>
		public required int StockDraftId { get; set; }
	}
}
