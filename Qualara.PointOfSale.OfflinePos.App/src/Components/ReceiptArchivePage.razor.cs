/*
 * A hand-built Blazor render tree that lists archived goods receipts in a data grid and shows the
 * selected receipt in a side card. On start it loads supplier names, builds the columns, reads the
 * saved quick filters, loads the archive and opens InitialId if one is given. A row click fetches
 * that receipt and, if it is in stock, its purchase invoices. The card's actions (remove from
 * stock, create a purchase invoice, mark as fully invoiced) all share the _busy, _error and
 * _message fields that the render tree reads. Any OfflineException becomes one fixed message, and
 * every other exception goes through Errors.Report.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Mobile.Receiving;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class ReceiptArchivePage : ComponentBase
{
	/// <summary>
	/// One name serves as both the grid's Name and the key passed to ListStates.ForListAsync, so
	/// the two must stay the same string.
	/// </summary>
	private const string ListName = "FinancialPurchaseDeliveryScreen";
	/// <summary>
	/// Formats quantities and amounts with a comma decimal separator, e.g. 1234.5 with "N2" gives
	/// "1.234,50".
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");
	/// <summary>
	/// Every enum value in declaration order; it feeds the status column's dropdown options.
	/// </summary>
	private static readonly PurchaseDeliveryState[] States = Enum.GetValues<PurchaseDeliveryState>();
	private IReadOnlyList<GridColumn<ReceiptArchiveRow>> _columns = [];

	/// <summary>
	/// Null until the first LoadAsync finishes, which shows the loading text. A failed first load
	/// sets it to an empty list so the grid still renders.
	/// </summary>
	private IReadOnlyList<ReceiptArchiveRow>? _rows;
	/// <summary>
	/// The receipt shown in the card. Null hides the card, drops the pos-products-open class and
	/// leaves no row highlighted.
	/// </summary>
	private Mobile.Receiving.ReceiptView? _open;
	private string? _error;
	/// <summary>
	/// Set only by LoadAsync, RemoveFromStockAsync and RunOnOpenAsync, and it disables their
	/// buttons while a call runs. OpenAsync does not set it.
	/// </summary>
	private bool _busy;
	/// <summary>
	/// The two confirmation flags switch the card between a plain button and a confirm/cancel pair.
	/// OpenAsync resets both of them.
	/// </summary>
	private bool _confirmRemoveStock;
	private bool _confirmFullyInvoiced;
	/// <summary>
	/// Null means not loaded, and then no "none yet" text is shown. An empty list means it was
	/// loaded and nothing was found.
	/// </summary>
	private IReadOnlyList<(string Identifier, PurchaseInvoiceState State)>? _invoices;
	/// <summary>
	/// A success hint shown in the invoices section. It is cleared when a receipt is opened and at
	/// the start of each RunOnOpenAsync step.
	/// </summary>
	private string? _message;

	[Parameter] public EventCallback OnBack { get; set; }
	/// <summary>
	/// Opened once, after the first archive load in OnInitializedAsync.
	/// </summary>
	[Parameter] public int? InitialId { get; set; }

	[Inject] private Suppliers SupplierList { get; set; } = null!;
	[Inject] private TimeProvider Time { get; set; } = null!;
	[Inject] private SaperaListStates ListStates { get; set; } = null!;
	[Inject] private Documents Docs { get; set; } = null!;
	[Inject] private GoodsReceiptService Receipts { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	/// <summary>The suppliers listed in the supplier column's filter.</summary>
	private IReadOnlyList<string> _supplierNames = [];

	/// <summary>The quick filters from the list's saved states — applied to the archive.</summary>
	private IReadOnlyList<GridQuickFilter> _shared = [];

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Sequence numbers are fixed constants per source position, as Blazor's diffing requires.
		// Loop bodies reuse the same numbers on each iteration.
		builder.OpenElement(0, "section");
		builder.AddAttribute(1, "class", "pos-page receipt-archive-page");

		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-page-head");
		builder.OpenElement(4, "h2");
		builder.AddContent(5, T["Modtagelsesarkiv"]);
		builder.CloseElement();
		builder.AddMarkupContent(6, "\n\t\t");
		builder.OpenElement(7, "button");
		builder.AddAttribute(8, "class", "pos-secondary");
		builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBack));
		builder.AddContent(10, T["Modtagelser"]);
		builder.CloseElement();
		builder.AddMarkupContent(11, "\n\t\t");
		builder.OpenElement(12, "button");
		builder.AddAttribute(13, "class", "pos-secondary pos-icon-button");
		builder.AddAttribute(14, "data-hotkey", "F5");
		builder.AddAttribute(15, "title", T["Opdatér"]);
		builder.AddAttribute(16, "disabled", _busy);
		// Reruns the archive load. The button is disabled while _busy so a reload cannot overlap
		// another call.
		builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(LoadAsync)));
		builder.OpenComponent<Icon>(18);
		builder.AddComponentParameter(19, "Name", "refresh");
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();

		if (_error != null)
		{
			builder.OpenElement(20, "p");
			builder.AddAttribute(21, "class", "pos-error");
			builder.AddContent(22, _error);
			builder.CloseElement();
		}

		builder.OpenElement(23, "div");
		// With no open receipt this appends an empty string, leaving only the base class.
		builder.AddAttribute(24, "class", "pos-products " + (_open != null ? "pos-products-open" : ""));

		builder.OpenElement(25, "div");
		builder.AddAttribute(26, "class", "pos-products-list");
		// _rows is null only before the first load completes, so the grid replaces the loading
		// text once any result or failure arrives.
		if (_rows == null)
		{
			builder.OpenElement(27, "p");
			builder.AddAttribute(28, "class", "pos-muted");
			builder.AddContent(29, T["Henter …"]);
			builder.CloseElement();
		}
		else
		{
			builder.OpenComponent<DataGrid<ReceiptArchiveRow>>(30);
			builder.AddComponentParameter(31, "Name", ListName);
			builder.AddComponentParameter(32, "Columns", _columns);
			builder.AddComponentParameter(33, "Rows", _rows);
			builder.AddComponentParameter(34, "SharedQuickFilters", _shared);
			builder.AddComponentParameter(35, "SavesToSapera", true);
			// Compares each row with the open receipt's Id. When _open is null the lifted
			// comparison is false, so every row gets the plain class.
			builder.AddComponentParameter(36, "RowClass", new Func<ReceiptArchiveRow, string>(row =>
				row.Id == _open?.Id ? "grid-row-on receipt-archive-row" : "receipt-archive-row"));
			// The row overload forwards to OpenAsync(int), so clicks and InitialId take the same
			// path.
			builder.AddComponentParameter(37, "OnRowClick", EventCallback.Factory.Create<ReceiptArchiveRow>(this, new Func<ReceiptArchiveRow, Task>(OpenAsync)));
			builder.CloseComponent();
		}
		builder.CloseElement();
		builder.AddMarkupContent(38, "\n\n\t\t");

		builder.OpenElement(39, "div");
		builder.AddAttribute(40, "class", "pos-product-card");
		if (_open is { } receipt)
		{
			builder.OpenElement(41, "button");
			builder.AddAttribute(42, "class", "pos-link pos-card-close");
			builder.AddAttribute(43, "title", T["Luk"]);
			// Closing clears only _open. Confirmation flags, invoices and the message stay until
			// the next OpenAsync resets them.
			builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _open = null; }));
			builder.OpenComponent<Icon>(45);
			builder.AddComponentParameter(46, "Name", "x");
			builder.CloseComponent();
			builder.CloseElement();
			builder.AddMarkupContent(47, "\n\t\t\t\t");

			builder.OpenElement(48, "div");
			builder.AddAttribute(49, "class", "pos-card-section pos-order-head");
			builder.OpenElement(50, "div");
			builder.AddAttribute(51, "class", "pos-order-head-top");
			builder.OpenElement(52, "span");
			builder.AddAttribute(53, "class", "pos-order-number");
			builder.AddContent(54, T.Format("Modtagelse {0}", receipt.Identifier));
			builder.CloseElement();
			builder.AddMarkupContent(55, "\n\t\t\t\t\t\t");
			builder.OpenComponent<StatusChip>(56);
			builder.AddComponentParameter(57, "Text", GoodsReceiptService.StateName(receipt.State));
			// The card chip and the grid's status column both use Tone, so a state has the same
			// colour in both places.
			builder.AddComponentParameter(58, "Tone", Tone(receipt.State));
			builder.AddComponentParameter(59, "Class", "pos-order-state pos-state-plain");
			builder.CloseComponent();
			builder.CloseElement();
			builder.AddMarkupContent(60, "\n\t\t\t\t\t");
			builder.OpenElement(61, "div");
			builder.AddAttribute(62, "class", "pos-order-customer");
			builder.AddContent(63, receipt.Supplier);
			builder.CloseElement();
			builder.AddMarkupContent(64, "\n\t\t\t\t\t");
			builder.OpenElement(65, "div");
			builder.AddAttribute(66, "class", "pos-order-meta");
			// Shown only for a non-empty subject. Null and "" both skip the span.
			if (receipt.Subject is { Length: > 0 } subject)
			{
				builder.OpenElement(67, "span");
				builder.OpenComponent<Icon>(68);
				builder.AddComponentParameter(69, "Name", "tag");
				builder.AddComponentParameter(70, "Size", 15);
				builder.CloseComponent();
				builder.AddContent(71, subject);
				builder.CloseElement();
			}
			// The purchase orders value is a single string shown as it stands.
			if (receipt.PurchaseOrders is { Length: > 0 } orders)
			{
				builder.OpenElement(72, "span");
				builder.OpenComponent<Icon>(73);
				builder.AddComponentParameter(74, "Name", "truck");
				builder.AddComponentParameter(75, "Size", 15);
				builder.CloseComponent();
				builder.AddContent(76, T.Format("Indkøb {0}", orders));
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(77, "\n\t\t\t\t");

			builder.OpenElement(78, "div");
			builder.AddAttribute(79, "class", "pos-card-section");
			builder.OpenElement(80, "h3");
			builder.AddContent(81, T["Linjer"]);
			builder.CloseElement();
			// The "no lines" text is shown, but the empty table is still emitted after it.
			if (receipt.Lines.Count == 0)
			{
				builder.OpenElement(82, "p");
				builder.AddAttribute(83, "class", "pos-muted");
				builder.AddContent(84, T["Ingen linjer."]);
				builder.CloseElement();
			}
			builder.OpenElement(85, "table");
			builder.AddAttribute(86, "class", "documents-lines receipt-archive-lines");
			foreach (ReceiptLine line in receipt.Lines)
			{
				// A missing quantity counts as 0, so its line total is 0. With quantity 2.5 and
				// price 10 the row shows "2,5 ×" and "25,00". "0.##" drops trailing zeros, so 3
				// shows as "3".
				decimal quantity = line.Quantity.GetValueOrDefault();
				builder.OpenElement(87, "tr");
				builder.OpenElement(88, "td");
				builder.AddAttribute(89, "class", "grid-num");
				builder.AddContent(90, quantity.ToString("0.##", Danish));
				builder.AddMarkupContent(91, " ×");
				builder.CloseElement();
				builder.AddMarkupContent(92, "\n\t\t\t\t\t\t\t\t");
				builder.OpenElement(93, "td");
				builder.AddContent(94, line.Name);
				builder.OpenElement(95, "span");
				builder.AddAttribute(96, "class", "pos-muted");
				builder.AddContent(97, line.Identifier);
				builder.CloseElement();
				builder.CloseElement();
				builder.AddMarkupContent(98, "\n\t\t\t\t\t\t\t\t");
				builder.OpenElement(99, "td");
				builder.AddAttribute(100, "class", "grid-num");
				builder.AddContent(101, (line.Price * quantity).ToString("N2", Danish));
				builder.CloseElement();
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();

			// The invoices section and its actions exist only for in-stock receipts, matching
			// OpenAsync, which fetches invoices only in that state.
			if (receipt.State == PurchaseDeliveryState.InStock)
			{
				builder.OpenElement(102, "div");
				builder.AddAttribute(103, "class", "pos-card-section receipt-invoices");
				builder.OpenElement(104, "h4");
				builder.AddContent(105, T["Købsfakturaer"]);
				builder.CloseElement();
				// Matches only a loaded, empty list. A null list (not loaded, or the fetch failed)
				// prints neither this text nor any rows.
				if (_invoices is { Count: 0 })
				{
					builder.OpenElement(106, "p");
					builder.AddAttribute(107, "class", "pos-muted");
					builder.AddContent(108, T["Ingen købsfakturaer har modtagelsen endnu."]);
					builder.CloseElement();
				}
				foreach (var invoice in _invoices ?? [])
				{
					builder.OpenElement(109, "div");
					builder.AddAttribute(110, "class", "pos-sum-row receipt-invoice");
					builder.OpenElement(111, "span");
					builder.AddContent(112, T.Format("Købsfaktura {0}", invoice.Identifier));
					builder.CloseElement();
					builder.OpenElement(113, "span");
					builder.AddAttribute(114, "class", "pos-muted");
					builder.AddContent(115, Documents.PurchaseStateName(invoice.State));
					builder.CloseElement();
					builder.CloseElement();
				}

				// Three exclusive cases: an already fully invoiced receipt shows only a note, an
				// open confirmation shows confirm/cancel, and otherwise both action buttons are
				// offered.
				if (receipt.IsFullyInvoiced)
				{
					builder.OpenElement(116, "p");
					builder.AddAttribute(117, "class", "pos-muted receipt-fully-invoiced");
					builder.AddContent(118, T["Modtagelsen er fuldt faktureret."]);
					builder.CloseElement();
				}
				else if (_confirmFullyInvoiced)
				{
					builder.OpenElement(119, "p");
					builder.AddContent(120, T.Format("Markér modtagelse {0} som fuldt faktureret? Resten faktureres ikke.", receipt.Identifier));
					builder.CloseElement();
					builder.AddMarkupContent(121, "\n\t\t\t\t\t\t\t");
					builder.OpenElement(122, "div");
					builder.AddAttribute(123, "class", "pos-actions");
					builder.OpenElement(124, "button");
					builder.AddAttribute(125, "class", "pos-secondary");
					builder.AddAttribute(126, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmFullyInvoiced = false; }));
					builder.AddContent(127, T["Annullér"]);
					builder.CloseElement();
					builder.AddMarkupContent(128, "\n\t\t\t\t\t\t\t\t");
					builder.OpenElement(129, "button");
					builder.AddAttribute(130, "class", "pos-primary receipt-fully-invoiced-yes");
					builder.AddAttribute(131, "disabled", _busy);
					builder.AddAttribute(132, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(MarkFullyInvoicedAsync)));
					builder.AddContent(133, T["Markér som fuldt faktureret"]);
					builder.CloseElement();
					builder.CloseElement();
				}
				else
				{
					builder.OpenElement(134, "div");
					builder.AddAttribute(135, "class", "pos-actions");
					builder.OpenElement(136, "button");
					builder.AddAttribute(137, "class", "pos-secondary receipt-create-invoice");
					builder.AddAttribute(138, "disabled", _busy);
					builder.AddAttribute(139, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(CreateInvoiceAsync)));
					builder.AddContent(140, T["Opret købsfaktura"]);
					builder.CloseElement();
					builder.AddMarkupContent(141, "\n\t\t\t\t\t\t\t\t");
					builder.OpenElement(142, "button");
					builder.AddAttribute(143, "class", "pos-secondary receipt-fully-invoiced-open");
					builder.AddAttribute(144, "disabled", _busy);
					builder.AddAttribute(145, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmFullyInvoiced = true; }));
					builder.AddContent(146, T["Markér som fuldt faktureret"]);
					builder.CloseElement();
					builder.CloseElement();
				}

				// Set by CreateInvoiceAsync only after its step succeeds. It shows under the
				// actions until the next step or receipt switch.
				if (_message != null)
				{
					builder.OpenElement(147, "p");
					builder.AddAttribute(148, "class", "pos-hint");
					builder.AddContent(149, _message);
					builder.CloseElement();
				}
				builder.CloseElement();
			}

			// Removal is offered only while the receipt is in stock and not invoiced, so it can be
			// shown alongside the invoices section.
			if (receipt.State == PurchaseDeliveryState.InStock && !receipt.IsInvoiced)
			{
				builder.OpenElement(150, "div");
				builder.AddAttribute(151, "class", "pos-card-section");
				if (_confirmRemoveStock)
				{
					builder.OpenElement(152, "p");
					builder.AddAttribute(153, "class", "receipt-remove-stock-confirm");
					builder.AddContent(154, T.Format("Fjern modtagelse {0} fra lager? Produkterne trækkes ud af lageret, ordren regnes som ikke leveret, og modtagelsen bliver en kladde igen.", receipt.Identifier));
					builder.CloseElement();
					builder.AddMarkupContent(155, "\n\t\t\t\t\t\t\t");
					builder.OpenElement(156, "div");
					builder.AddAttribute(157, "class", "pos-actions");
					builder.OpenElement(158, "button");
					builder.AddAttribute(159, "class", "pos-secondary");
					builder.AddAttribute(160, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmRemoveStock = false; }));
					builder.AddContent(161, T["Annullér"]);
					builder.CloseElement();
					builder.AddMarkupContent(162, "\n\t\t\t\t\t\t\t\t");
					builder.OpenElement(163, "button");
					builder.AddAttribute(164, "class", "pos-primary pos-danger receipt-remove-stock-yes");
					builder.AddAttribute(165, "disabled", _busy);
					builder.AddAttribute(166, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(RemoveFromStockAsync)));
					builder.AddContent(167, T["Fjern fra lager"]);
					builder.CloseElement();
					builder.CloseElement();
				}
				else
				{
					builder.OpenElement(168, "button");
					builder.AddAttribute(169, "class", "pos-secondary receipt-remove-stock");
					builder.AddAttribute(170, "disabled", _busy);
					builder.AddAttribute(171, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmRemoveStock = true; }));
					builder.AddContent(172, T["Fjern fra lager"]);
					builder.CloseElement();
				}
				builder.CloseElement();
			}
		}
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// The order matters. Supplier names must be loaded before Columns() captures them as options,
	/// and the columns must exist before ToQuickFilters can map the saved states onto them.
	/// </summary>
	protected override async Task OnInitializedAsync()
	{
		try
		{
			// A failure here is only logged, and the supplier column then gets no options.
			_supplierNames = await SupplierList.NamesAsync();
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			// No supplier options - the columns still build and the receipts still load.
			Errors.Log(exception);
		}
		_columns = Columns();
		try
		{
			// Passes today's local date with the time part dropped. A failure leaves _shared
			// empty, so the grid has no shared quick filters and nothing is shown to the user.
			_shared = (await ListStates.ForListAsync(ListName)).ToQuickFilters(_columns, Time.GetLocalNow().Date);
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			Errors.Log(exception);
		}

		// Runs after the setup steps even if they failed, so the archive always attempts to load.
		await LoadAsync();

		// A failed fetch of the initial receipt shows in _error and leaves the card closed.
		if (InitialId is { } id)
		{
			await OpenAsync(id);
		}
	}

	/// <summary>The archive's columns, sortable and filterable in the grid.</summary>
	private IReadOnlyList<GridColumn<ReceiptArchiveRow>> Columns() =>
	[
		new GridColumn<ReceiptArchiveRow>
		{
			// Column notes: the supplier column's Options become null when no names were loaded.
			// The status options list every state in enum order, and OptionOfId casts an integer
			// id back to the state to get its name. Both date columns display local-time
			// dd-MM-yyyy through Day, and the amount column is the only one summed.
			Key = "Identifier", Caption = T["Nummer"],
			Text = it => it.Identifier,
		},
		new GridColumn<ReceiptArchiveRow>
		{
			Key = "SupplierDisplayName", Caption = T["Leverandør"],
			// A dropdown (no text box) of the supplier names.
			Filter = GridFilterKind.Options,
			Text = it => it.Supplier ?? "", Options = _supplierNames.Count > 0 ? _supplierNames : null,
		},
		new GridColumn<ReceiptArchiveRow>
		{
			Key = "SupplierReference", Caption = T["Leverandørreference"],
			Text = it => it.SupplierReference ?? "",
		},
		new GridColumn<ReceiptArchiveRow>
		{
			Key = "PurchaseOrders", Caption = T["Indkøbsordrer"],
			Text = it => it.PurchaseOrders ?? "",
		},
		new GridColumn<ReceiptArchiveRow>
		{
			Key = "PurchaseDeliveryState", Caption = T["Status"],
			// A dropdown (no text box) of the delivery states.
			Filter = GridFilterKind.Options, Text = it => GoodsReceiptService.StateName(it.State),
			Options = [.. States.Select(GoodsReceiptService.StateName)],
			OptionOfId = id => GoodsReceiptService.StateName((PurchaseDeliveryState)id),
			Status = it => new StatusMark(Tone(it.State)),
		},
		new GridColumn<ReceiptArchiveRow>
		{
			Key = "DeliveryDate", Caption = T["Leveringsdato"],
			Filter = GridFilterKind.DateRange, Text = it => Day(it.DeliveryDate), Date = it => it.DeliveryDate,
		},
		new GridColumn<ReceiptArchiveRow>
		{
			Key = "Subject", Caption = T["Emne"],
			Text = it => it.Subject ?? "",
		},
		new GridColumn<ReceiptArchiveRow>
		{
			Key = "CreatedAt", Caption = T["Oprettet"],
			Filter = GridFilterKind.DateRange, Text = it => Day(it.CreatedAt), Date = it => it.CreatedAt,
		},
		new GridColumn<ReceiptArchiveRow>
		{
			// The sum is the total of the filtered receipts.
			Key = "TotalAmount", Caption = T["Beløb"],
			Filter = GridFilterKind.NumberRange, Text = it => it.TotalAmount.ToString("N2", Danish),
			Number = it => it.TotalAmount, Sum = true,
		},
	];

	/// <summary>
	/// A failed refresh keeps the rows already shown because of ??=, while a first failure yields
	/// an empty list. _busy is cleared in finally, so the refresh button is enabled again on any
	/// outcome.
	/// </summary>
	private async Task LoadAsync()
	{
		_busy = true; _error = null;
		try
		{
			_rows = await Receipts.ArchiveAsync();
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			_rows ??= [];
			_error = exception is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(exception);
		}
		finally { _busy = false; }
	}

	/// <summary>
	/// Grid row clicks come through here and reuse the Id-based path below.
	/// </summary>
	private Task OpenAsync(ReceiptArchiveRow row) => OpenAsync(row.Id);

	private async Task OpenAsync(int id)
	{
		// Does not set _busy, so the action buttons stay enabled while a receipt is being fetched.
		_error = null;
		try
		{
			// If FetchAsync throws, the previous receipt, its flags and its invoices all stay as
			// they were. The resets below run only after a successful fetch.
			_open = await Receipts.FetchAsync(id);
			// Switching between receipts closes pending confirmations and the previous receipt's purchase invoices.
			_confirmRemoveStock = false;
			_confirmFullyInvoiced = false;
			_invoices = null;
			_message = null;
			// Receipts in other states keep _invoices null. If InvoicesAsync throws, the new
			// receipt is shown with no invoice list and the error above it.
			if (_open?.State == PurchaseDeliveryState.InStock)
			{
				_invoices = await Receipts.InvoicesAsync(id);
			}
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			_error = exception is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(exception);
		}
	}

	/// <summary>Removes the open receipt's products from stock and reloads the archive.</summary>
	private async Task RemoveFromStockAsync()
	{
		// Nothing happens when no receipt is open, e.g. if the card was closed before the click
		// was handled.
		if (_open is not { } receipt)
		{
			return;
		}

		_busy = true; _error = null;
		try
		{
			// The service returns the updated receipt, which replaces the card. The archive is
			// then reread so the grid's state column matches. If that reload fails, the card
			// already shows the new state.
			_open = await Receipts.RemoveFromStockAsync(receipt.Id);
			_confirmRemoveStock = false;
			_rows = await Receipts.ArchiveAsync();
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			_error = exception is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(exception);
		}
		finally { _busy = false; }
	}

	/// <summary>Creates a purchase invoice draft from the open receipt.</summary>
	private Task CreateInvoiceAsync() => RunOnOpenAsync(async receipt =>
	{
		// Only the invoice is created here, and the receipt is fetched again afterwards so its
		// invoiced flags are current.
		await Docs.CreatePurchaseInvoiceFromReceiptAsync(receipt.Id);
		// The receipt is read again; RunOnOpenAsync refreshes its invoices.
		_open = await Receipts.FetchAsync(receipt.Id);
		_message = T["Købsfakturaen er oprettet som kladde under Købsfakturaer."];
	});

	/// <summary>Marks the open receipt as fully invoiced.</summary>
	private Task MarkFullyInvoicedAsync() => RunOnOpenAsync(async receipt =>
	{
		// The returned receipt replaces the card, so IsFullyInvoiced is true on the next render
		// and the buttons give way to the note.
		_open = await Receipts.MarkFullyInvoicedAsync(receipt.Id);
		_confirmFullyInvoiced = false;
	});

	/// <summary>The button's state, the error/waiting display and a refreshed list of purchase invoices around a step on the receipt.</summary>
	private async Task RunOnOpenAsync(Func<Mobile.Receiving.ReceiptView, Task> step)
	{
		// The step gets the receipt captured here, so its Id stays valid even though the step
		// replaces _open.
		if (_open is not { } receipt)
		{
			return;
		}

		// The message is cleared first, so a hint appears only when the step that sets it
		// succeeds.
		_busy = true; _error = null; _message = null;
		try
		{
			await step(receipt);
			// Invoices are reloaded only after the step succeeds. If the step throws, the previous
			// list stays on screen with the error.
			_invoices = await Receipts.InvoicesAsync(receipt.Id);
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			_error = exception is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(exception);
		}
		finally { _busy = false; }
	}

	/// <summary>The status's colour.</summary>
	private static string Tone(PurchaseDeliveryState state) => state switch
	{
		PurchaseDeliveryState.Processed => "warn",
		PurchaseDeliveryState.InStock => "ok",
		PurchaseDeliveryState.Discarded => "danger",
		_ => "neutral",
	};

	/// <summary>
	/// A null date gives "". Others are converted to local time and formatted as dd-MM-yyyy with
	/// the invariant culture, so the separators never depend on the current culture.
	/// </summary>
	private static string Day(DateTimeOffset? date) => date?.ToLocalTime().ToString("dd-MM-yyyy", CultureInfo.InvariantCulture) ?? "";
}
