using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a command that retries sending CostPriceAdjusted messages based on provided filter or specific ids.
	/// </summary>
	public class RetrySendingCostPriceAdjustedMessagesCommand : ICommandWithResult<Unit> {
		/// <summary>
		/// Gets or sets an IDs of records in <see cref="StockSerializedMessage"/> table.
		/// </summary>
		public Optional<IList<int>> AdjustmentRecordIds { get; set; }

		/// <summary>
		/// Gets or sets an organizational unit identifier.
		/// </summary>
		public Optional<int> OrganizationalUnitId { get; set; }

		/// <summary>
		/// Gets or sets an IDs of <see cref="StockTransferEntry"/> that link to adjusted product instances on the source side.
		/// </summary>
		public Optional<IList<int>> SourceEntryIds { get; set; }

		/// <summary>
		/// Gets or sets an IDs of <see cref="StockEntry"/> that link to adjusted product instances on the stock side.
		/// </summary>
		public Optional<IList<int>> StockEntryIds { get; set; }
	}
}
