using System;
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a requisition that contains a model related to background reset stock cost price operations.
	/// </summary>
	[DebuggerDisplay("ResetStockCostPriceRequisition Id={Id}")]
	public class ResetStockCostPriceRequisition {
		/// <summary>
		/// Gets or sets the kind of the cost price to reset to.
		/// </summary>
		public ResetStockCostPriceKind CostPriceKind { get; set; }

		/// <summary>
		/// Gets or sets a value indicating when the requisition was created.
		/// </summary>
		public DateTimeOffset CreatedAt { get; set; }

		/// <summary>
		/// Gets or sets error if it occurred during creation of the requisition.
		/// </summary>
		public string Error { get; set; }

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Gets or sets the requisition state.
		/// </summary>
		public BackgroundWorkerRequisitionState State { get; set; }

		/// <summary>
		/// Gets or sets the identifier of the stock draft
		/// </summary>
		public int StockDraftId { get; set; }

		/// <summary>
		/// Gets or sets a value indicating when the requisition was updated.
		/// </summary>
		public DateTimeOffset UpdatedAt { get; set; }
	}
}
