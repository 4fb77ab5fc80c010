/*
 * Holds one organizational unit's override record for stock settings: nullable draft ids for
 * purchase, add-from-product and stock-transfer cases, a click-and-collect transfer draft id, and
 * two nullable auto-booking flags.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	/// <summary>
	/// Enables overwriting stock global settings for specific organizational units.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("StockSetupOverride Id={Id}")]
	public class StockSetupOverride
	{
		public string AccountingDraftIdentifierForStockTransfer { get; set; }

		/// <summary>
		/// This is the only draft held both as an object and as its key,
		/// DraftForAddingFromProductInstanceId. Every other draft is held as an id alone.
		/// </summary>
		public StockDraft DraftForAddingFromProductInstance { get; set; }

		public int? DraftForAddingFromProductInstanceId { get; set; }

		public int? DraftIdForAddFromProduct { get; set; }

		public int? DraftIdForIncomingStockTransfer { get; set; }

		public int? DraftIdForOutgoingStockTransfer { get; set; }

		public int? DraftIdForPurchase { get; set; }

		public int Id { get; set; }

		public int MetadataRecordId { get; set; }

		/// <summary>
		/// Both auto-booking flags are bool?, so each can be true, false or null.
		/// </summary>
		public bool? OverwrittenAutoBookingForIncomingStockTransferAtCollection { get; set; }

		public bool? OverwrittenAutoBookingForOutgoingStockTransferAtCollection { get; set; }

		public int? TransferDraftIdForClickAndCollect { get; set; }
	}
}
