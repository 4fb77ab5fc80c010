/*
 * Records one request to synchronise sales prices: its reason, its OU ids kept as one serialised
 * string, and nullable timestamps for when processing starts and completes.
 */
using System;
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Inventory.Web.ServiceClients
{
	[DebuggerDisplay("SyncSalesPricesRequisition Id={Id}")]
	public class SyncSalesPricesRequisition
	{
		public DateTimeOffset? CompletedAt { get; set; }

		/// <summary>
		/// Created Modification Info
		/// </summary>
		public ModificationInfo CreatedInfo { get; set; }

		public int Id { get; set; }

		public DateTimeOffset? ProcessingStartedAt { get; set; }

		public SyncSalesPricesReason Reason { get; set; }

		/// <summary>
		/// The OU ids are stored as text here. The page entry type carries a separate OuIds list
		/// next to the requisition.
		/// </summary>
		public string SerializedOuIds { get; set; }

		/// <summary>
		/// Updated Modification Info
		/// </summary>
		public ModificationInfo UpdatedInfo { get; set; }
	}
}
