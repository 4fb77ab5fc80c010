/*
 * Holds the state of one work tab: which page it shows, the ids of records open on it,
 * back-navigation targets and page objects kept for reuse. Id is fixed at construction, and all
 * other properties can be set freely.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public sealed class WorkTab(int id)
{
	public int Id { get; } = id;
	public PosPage Page { get; set; }

	public ProductHit? OpenProduct { get; set; }

	public bool ReceiptArchive { get; set; }
	public int? ReceiptId { get; set; }

	public int? TaskId { get; set; }

	public int? InstanceId { get; set; }

	public int? TaskForQuote { get; set; }

	public int? OpenOrderId { get; set; }

	public int? OpenInvoiceId { get; set; }

	/// <summary>
	/// Starts at Debtor. Every other property apart from Id starts at its type's default value.
	/// </summary>
	public EntryKind UnsettledKind { get; set; } = EntryKind.Debtor;

	public HomeTileKind HomeList { get; set; }

	public DocumentKind Documents { get; set; }

	public int? DocumentId { get; set; }

	public QuickCreateKind Create { get; set; }

	public int CreateKey { get; set; }

	public int Reload { get; set; }

	/// <summary>
	/// Optional factory that produces the OrderEdit asynchronously; it is null until assigned.
	/// </summary>
	public Func<Task<OrderEdit>>? OrderStart { get; set; }

	public bool OrderReadyOnSave { get; set; }

	public CustomerListItem? BackCustomer { get; set; }

	public string? BackTab { get; set; }

	public StockDraftsPage? StockDraftsPage { get; set; }
	public StockTransfersPage? StockTransfersPage { get; set; }
	public LabelDraftsPage? LabelDraftsPage { get; set; }

	public ProductsPage? ProductsPage { get; set; }

}
