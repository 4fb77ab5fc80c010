/*
 * Gives a read form of a stock setup override. It swaps most draft ids for StockDraftDescriptor
 * objects and records the unit the override is defined on.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	public class StockSetupOverrideInfo
	{
		public string AccountingDraftIdentifierForStockTransfer { get; set; }

		public int DefinedOnOrganizationalUnitId { get; set; }

		public StockDraftDescriptor DraftForAddFromProduct { get; set; }

		public StockDraftDescriptor DraftForAddingFromProductInstance { get; set; }

		public StockDraftDescriptor DraftForIncomingStockTransfer { get; set; }

		public StockDraftDescriptor DraftForOutgoingStockTransfer { get; set; }

		public StockDraftDescriptor DraftForPurchase { get; set; }

		public int Id { get; set; }

		public int MetadataRecordId { get; set; }

		public bool? OverwrittenAutoBookingForIncomingStockTransferAtCollection { get; set; }

		public bool? OverwrittenAutoBookingForOutgoingStockTransferAtCollection { get; set; }

		/// <summary>
		/// Unlike the other drafts, the click-and-collect transfer draft stays a plain nullable id
		/// here rather than a descriptor.
		/// </summary>
		public int? TransferDraftIdForClickAndCollect { get; set; }
	}
}
