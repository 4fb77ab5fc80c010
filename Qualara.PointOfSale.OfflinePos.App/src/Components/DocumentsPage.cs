using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Tasks;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Documents page: filters the orders list by type and date, and edits the
/// open document's lines.
/// </summary>
public partial class DocumentsPage : ComponentBase
{
	/// <summary>
	/// Null until the list has loaded, so a null list and an empty result are told apart.
	/// </summary>
	private IReadOnlyList<HomeListRow>? _rows;
	private DocumentDetail? _open;
	private DocumentFilter _filter = new();
	private bool _busy;
	private bool _confirmDiscard;
	/// <summary>
	/// Three states: null asks nothing, and true or false is the pending choice of the confirm
	/// dialog.
	/// </summary>
	private bool? _confirmInvoiceDiscard;
	private bool _confirmOrder;
	/// <summary>
	/// Null while no purchase order step awaits confirmation.
	/// </summary>
	private PurchaseOrderStep? _confirmStep;
	/// <summary>
	/// Null while no invoice email is being composed.
	/// </summary>
	private InvoiceEmail? _email;
	private string? _emailError;
	private string? _sent;
	// a failed deliver/collect, shown at the top of the page
	private string? _error;

	// quotes: follow-up tasks, sent mails, the customer tab with its entries and stock movements
	private IReadOnlyList<TaskItem>? _quoteTasks;
	private IReadOnlyList<SentMailRow>? _quoteMails;
	/// <summary>
	/// A value type, so it always holds a tab even before any quote is opened.
	/// </summary>
	private QuoteCustomerTab _quoteCustomerTab;
	private IReadOnlyList<CustomerEntry>? _quoteEntries;
	private IReadOnlyList<StockMovement>? _quoteStock;
	// counter for quotes/load, lets a slow old load give way to a newer one
	private int _loads;
	// quote fields edited in place
	private bool _quoteEditing;
	/// <summary>
	/// Null when no quote is being edited in place; otherwise the id of the quote whose fields are
	/// open.
	/// </summary>
	private int? _quoteEditId;
	// the edit form's extra tabs
	private bool _quoteMoreOpen;
	// whether a copy was asked, and the quote and address a preview is shown for
	private bool _copyAsked;
	private (int QuoteId, string Email)? _preview;
	// invoice intake review: what the extraction read, and the duplicates found
	private PurchaseInvoiceHead? _head;
	private IReadOnlyList<string>? _duplicates;
	private bool _headShown;
	private bool _orderHeadShown;
	private PurchaseOrderHead? _orderHead;
	// purchase order approval: the approvers to pick from
	private IReadOnlyList<(int Id, string Name)>? _approvers;
	private int _approverId;
	private List<(int Id, string Name)>? _approvalOrders;
	/// <summary>
	/// Null until an order is picked from the approval orders offered.
	/// </summary>
	private int? _approvalOrderId;
	private bool _pickApprovalOrder;
	// order attachments: the list the editor shows, and which
	// file is open in its own preview overlay (plus its type and name)
	private IReadOnlyList<OrderAttachment>? _attachments;
	/// <summary>
	/// Null while no attachment preview overlay is open.
	/// </summary>
	private (string Id, string MimeType, string FileName)? _attachmentShown;
	private IReadOnlyList<(int Id, string Name)>? _attachmentTypes;
	// collective invoice cut from receipts: the customer and the pick of receipts
	private (CustomerListItem Customer, IReadOnlyList<InvoiceableReceipt> Receipts)? _receiptChoice;
	// order lines matched against the open document's lines, and the line being matched
	private IReadOnlyDictionary<int, IReadOnlyList<OrderLineMatch>>? _orderMatches;
	/// <summary>
	/// Null when no line is being matched; otherwise the key of the line whose order matches are
	/// shown.
	/// </summary>
	private int? _matchingLine;
	// a sale line whose product's stock is short, waiting on the decision
	private ToStockChoice _toStock;
	private IReadOnlyList<NegativeStock>? _negativeStock;
	// a product left to complete
	private string? _processQuestion;
	// the last bulk book's message, above the list
	private string? _bulkBookMessage;
	// purchase-order audit report: which order to audit
	private int? _purchaseAuditFor;
	// delivery note appendices: which order's lines the screen is appending
	private (int Id, string Name)? _purchaseAppendicesFor;
	// detail stock adjustment: the rows the product's detail lists
	private IReadOnlyList<StockAdjustmentRow>? _stockAdjustment;
	// last booking's message
	private string? _bookMessage;
	// a deliver or collect in progress, so its button cannot be pressed twice
	private bool _booking;
	// restock suggestions: what the action above a purchase order builds
	private IReadOnlyList<RestockSuggestion>? _restock;
	// a new delivery note or credit note picks its order first
	private bool _pickOrder;
	/// <summary>
	/// The lines carried over once a new delivery note or credit note has picked its order.
	/// </summary>
	private List<DocumentLine>? _linesForOrder;
	private bool _pickOrderCustomer;
	// a new purchase order or goods receipt picks its supplier, and the
	// line form a product is picked for
	private bool _pickSupplier;
	private bool _pickProduct;
	// the open line being edited
	private DocumentLine? _editLine;
	// a sales product asked its price with VAT before the line opens
	private bool _askProductSalesPrice;
}
