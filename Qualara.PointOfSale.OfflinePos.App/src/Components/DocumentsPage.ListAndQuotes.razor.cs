/*
 * Lists documents of one kind (quotes, purchase orders or purchase invoices) and opens one of them
 * as a card. Quick filters from Sapera are merged with the page's own lists, each compared by a
 * filter signature. Loads go through Docs, and a counter makes sure only the newest response is
 * applied. Opening a document clears the per-document state when the id changes, then fetches
 * extras that depend on the kind. Head edits are kept as a modified copy in _head or _orderHead,
 * and the save methods send that copy together with the original.
 */
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Mobile;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.Financial.Web.ServiceClients;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Globalization;
using Microsoft.JSInterop;
using QRCoder;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class DocumentsPage : ComponentBase {
	/// <summary>Nøglen for en tilstands aktive filtre: ens filtre giver samme nøgle, uanset rækkefølgen.</summary>
	private static string Signature(GridState state) =>
		String.Join(";", state.Filters.Where(it => (it.Value.Options?.Count ?? 0) > 0 || it.Value.From.HasValue || it.Value.To.HasValue)
			.OrderBy(it => it.Key, StringComparer.Ordinal)
			.Select(it => it.Key + "=" + String.Join(",", (it.Value.Options ?? new List<string>()).Order(StringComparer.Ordinal)) + "|" + it.Value.From + "|" + it.Value.To));

	/// <summary>Saperas lister først; egne lister tilføjes kun, når Sapera ikke allerede har en med de samme filtre, og er kun standard, når Sapera ingen standard har.</summary>
	private IReadOnlyList<GridQuickFilter> WithLists(IReadOnlyList<GridQuickFilter> sapera, IReadOnlyList<(DocumentFilter Filter, string Name, GridState State)> lists) {
		// An own list is dropped when any Sapera filter has the same signature. It is the default
		// only when its filter is the enum's zero value and Sapera has no default.
		var added = lists.Where(list => sapera.All(it => Signature(it.State) != Signature(list.State)))
			.Select(list => new GridQuickFilter(T[list.Name], true, list.Filter == 0 && !sapera.Any(it => it.IsDefault), list.State, true, true)).ToList();
		// Sapera's filters come first, so their order is kept and the own lists follow.
		var all = new List<GridQuickFilter>(); all.AddRange(sapera); all.AddRange(added); return all;
	}

	/// <summary>Kortopsætning (søgning, søjler) vælger ikke en ny liste: der lades kun om, når filtrene svarer til en anden liste.</summary>
	private async Task GridChangedAsync(GridState state) {
		// Filters with no options and no From/To are left out of the signature, so a state with
		// only search text or column changes gives an empty signature.
		var signature = Signature(state);
		// The nullable cast lets FirstOrDefault return null when nothing matches, instead of the
		// enum's zero value, so an unmatched state falls back to All.
		var filter = Lists().Where(it => Signature(it.State) == signature).Select(it => (DocumentFilter?)it.Filter).FirstOrDefault() ?? DocumentFilter.All;
		// An unchanged list means no reload, so changing search or columns does not refetch.
		if (filter == _filter) return; // kortopsætningen roder ikke ved valgt liste
		_filter = filter; await LoadAsync();
	}

	protected override async Task OnInitializedAsync() {
		// Ny indkøbsordre vælger først leverandøren: én ordre er én leverandørs. Det kræver, at Sapera kan nås.
		if (CreateOnOpen && Kind == DocumentKind.PurchaseOrders && Access.IsOnline) _pickSupplier = true;
		// A null id starts a new quote.
		if (CreateOnOpen && Kind == DocumentKind.Quotes && Access.IsOnline) EditQuote(null);
		// Quotes do not need supplier names. If the lookup fails it is only logged and the page
		// carries on without them.
		try { if (Kind != DocumentKind.Quotes) _supplierNames = await SupplierList.NamesAsync(); }
		catch (Exception error) when (error is not OutOfMemoryException) { Errors.Log(error, nameof(OnInitializedAsync)); }
		// The columns must exist before ToQuickFilters, which maps the stored states onto them.
		_columns = Columns();
		try {
			// If fetching the stored states fails, _shared keeps its earlier value and the own
			// lists are still merged below.
			var states = await ListStates.ForListAsync(ListName);
			_shared = states.ToQuickFilters(_columns, Time.GetLocalNow().Date);
		} catch (Exception error) when (error is not OutOfMemoryException) { Errors.Log(error, nameof(OnInitializedAsync)); }
		_shared = WithLists(_shared, Lists());
		await LoadAsync();
		// The initial document opens only after the first list load has finished.
		if (InitialId is { } initial) await OpenAsync(initial);
	}

	/// <summary>Navnene på de brugere, der står på tilbuddene, hentes én gang pr. bruger; fejler et opslag, stoppes der.</summary>
	private async Task LoadUserNamesAsync(IReadOnlyList<HomeListRow> rows) {
		// Users already cached are skipped, so each user is looked up once across loads.
		foreach (int user in rows.Select(it => it.OperatorUserId).OfType<int>().Distinct().Where(it => !_userNames.ContainsKey(it))) {
			// A null name is not stored, so that user is asked again on the next load. The first
			// failure stops the remaining lookups.
			try { if (await Editing.UserNameAsync(user) is { } name) _userNames[user] = name; } catch (Exception error) when (error is not OutOfMemoryException) { Errors.Log(error, nameof(LoadUserNamesAsync)); return; }
		}
	}

	private async Task LoadAsync() {
		// Det kendte vises med det samme; kendes det ikke, bliver den nuværende liste stående, til Sapera har svaret.
		_rows = (String.IsNullOrWhiteSpace(_search) ? Docs.Known(Kind, _filter) : null) ?? _rows;
		_busy = true; _error = null;
		// Det nyeste svar vinder: skiftes listen eller søgningen, mens et tidligere svar er undervejs, kasseres det gamle svar.
		int load = ++_loads;
		try {
			var rows = await Docs.ListAsync(Kind, _filter, _search);
			// A stale response changes nothing. The finally block below also leaves _busy set,
			// because the newer load is still running.
			if (load != _loads) return;
			_rows = rows;
			if (Kind == DocumentKind.Quotes) await LoadUserNamesAsync(_rows);
		} catch (Exception error) when (error is not OutOfMemoryException) {
			// _rows gets an empty list so the view still has something to show. Offline gets a
			// fixed message and other errors are reported.
			_rows ??= Array.Empty<HomeListRow>(); _error = error is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(error, nameof(LoadAsync));
		} finally { if (load == _loads) _busy = false; }
	}

	private Task OpenAsync(HomeListRow row) => OpenAsync(row.Id);

	[Parameter] public EventCallback OnClosed { get; set; }
	/// <summary>
	/// The card and the breadcrumb are cleared before the parent is notified.
	/// </summary>
	private Task CloseCardAsync() { _open = null; Trail.Here(null); return OnClosed.InvokeAsync(); }

	private async Task EditAsync(HomeListRow row) {
		// The row is opened first when it is not already the open one, so the checks below look at
		// its data.
		if (_open?.Row.Id != row.Id) await OpenAsync(row.Id);
		// A quote can be edited only when it can be discarded, the page is online and no other
		// work is running.
		if (Kind == DocumentKind.Quotes && _open is { CanDiscard: true } && Access.IsOnline && !_busy) EditQuote(row.Id);
		if (Kind == DocumentKind.PurchaseInvoices && _open?.InvoiceHead is not null) _headShown = true;
		if (Kind == DocumentKind.PurchaseOrders && _open?.OrderHead is not null) _orderHeadShown = true;
	}

	private async Task OpenAsync(int id) {
		_error = null;
		// The per-document state is reset only when switching documents. Reopening the same id
		// keeps the fetched extras, and the "is null" checks below then skip fetching them again.
		if (_open?.Row.Id != id) { _head = null; _duplicates = null; _attachments = null; _attachmentShown = null; _approvers = null; _approvalComment = ""; _processQuestion = null; _toStock = null; }
		if (_open?.Row.Id != id) { _approvalOrders = null; _approvalOrderId = null; _bookMessage = null; _stockAdjustment = null; _headShown = false; _orderHeadShown = false; _orderHead = null; }
		if (_open?.Row.Id != id) { _copyAsked = false; _quoteCustomerTab = QuoteCustomerTab.None; _quoteEntries = null; _quoteStock = null; }
		try {
			// GetAsync may give null, and then every step below is skipped.
			_open = await Docs.GetAsync(Kind, id);
			// Trim keeps only the number when the crumb has no name.
			if (_open is not null) Trail.Here(new(PosPage.Documents, (PosMenu.Crumb(PosPage.Documents, Kind, "")?.Name + " " + _open.Row.Number).Trim(), id, null, Kind));
			// For en bogført faktura hentes beholdningsreguleringen; fejler det, vises ingen.
			if (_open is { IsBookedInvoice: true } && _stockAdjustment is null) { try { _stockAdjustment = await Docs.StockAdjustmentDifferenceAsync(id); } catch (Exception error) when (error is not OutOfMemoryException) { Errors.Log(error, nameof(OpenAsync)); _stockAdjustment = Array.Empty<StockAdjustmentRow>(); } }
			// Afventer dokumentet godkendelse, hentes de salgsordrer, godkendelsen hører til.
			if (_open?.PendingApproval is { } request && _approvalOrders is null) {
				// A failure here goes to the outer catch: the card stays open and the error is
				// shown.
				var orders = await Docs.ApprovalSalesOrdersAsync(request.RequestId);
				_approvalOrders = orders.ToList();
				// Er der kun én ordre, er den valgt på forhånd.
				_approvalOrderId = _approvalOrders.Count == 1 ? _approvalOrders[0].Id : null;
			}
			// Order matches exist only for purchase invoices whose lines can be edited; otherwise
			// they are cleared.
			_orderMatches = _open is { CanEditLines: true } && Kind == DocumentKind.PurchaseInvoices ? await Docs.OrderMatchesAsync(id) : null;
			// A failure loading quote tasks is shown as the page error, while a failure loading
			// mails is only logged.
			if (_open is not null && Kind == DocumentKind.Quotes) { try { _quoteTasks = await TaskList.QuoteTasksAsync(id); } catch (Exception error) when (error is not OutOfMemoryException) { var quoteTasksError = Errors.Report(error, nameof(OpenAsync)); _quoteTasks = null; _error = quoteTasksError; } try { _quoteMails = await SentLists.QuoteMailsAsync(id); } catch (Exception error) when (error is not OutOfMemoryException) { Errors.Log(error, nameof(OpenAsync)); _quoteMails = null; } }
			// Bilag hentes kun for tilbud og købsfakturaer; fejler det, vises ingen.
			if (_open is not null && Kind is DocumentKind.Quotes or DocumentKind.PurchaseInvoices && _attachments is null) { try { await RefreshAttachmentsAsync(id); } catch (Exception error) when (error is not OutOfMemoryException) { _attachments = null; } }
		} catch (Exception error) when (error is not OutOfMemoryException) { _error = error is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(error, nameof(OpenAsync)); }
	}

	/// <summary>Kasserer tilbuddet i Sapera og viser det igen; fejler det, vises fejlen.</summary>
	private async Task DiscardAsync() {
		// The confirmation closes even if the discard fails.
		_confirmDiscard = false;
		var doc = _open; if (doc is null) return;
		_busy = true; var failure = await Docs.DiscardQuoteAsync(doc.Row.Id); _busy = false;
		// On failure the list is not reloaded.
		if (failure is not null) { _error = failure; return; }
		// The list is reloaded before reopening, so the row shows its new state. Because the id is
		// the same, the cached extras are kept.
		await LoadAsync(); await OpenAsync(doc.Row.Id);
	}

	private void EditQuote(int? id) { _quoteEditing = true; _quoteEditId = id; }
	/// <summary>
	/// The order created from the quote goes to OnOpenOrder.
	/// </summary>
	private Task AcceptQuoteAsync() { var doc = _open; return doc is null ? Task.CompletedTask : ChangeAsync(async () => { var order = await Docs.AcceptQuoteAsync(doc.Row.Id); await OnOpenOrder.InvokeAsync(order); }); }
	/// <summary>
	/// Switching to the Open filter before reloading makes the new copy show in the list before it
	/// is opened.
	/// </summary>
	private Task CopyQuoteAsync(bool asRevision) { var doc = _open; return doc is null ? Task.CompletedTask : ChangeAsync(async () => { _copyAsked = false; var copy = await Docs.CopyQuoteAsync(doc.Row.Id, asRevision); _filter = DocumentFilter.Open; await LoadAsync(); await OpenAsync(copy); }); }
	private Task QuoteToDraftAsync() { var doc = _open; return doc is null ? Task.CompletedTask : ChangeAsync(() => Docs.QuoteToDraftAsync(doc.Row.Id)); }
	/// <summary>Udskriver tilbuddet: det sendes til printeren, hvor der kan printes, ellers vises PDF'en.</summary>
	private async Task PrintQuoteAsync() {
		var doc = _open; if (doc is null) return;
		_busy = true; _error = null;
		try {
			var report = await Reports.QuoteAsync(doc.Row.Id, T.Format("Tilbud {0}", doc.Row.Number));
			// A non-null string returned by PrintAsync is shown as it is; otherwise a default
			// confirmation is used.
			if (PrintRouter.CanPrint) _sent = await PrintRouter.PrintAsync(report) ?? T.Format("Tilbud {0} er sendt til printeren.", doc.Row.Number);
			else _preview = (doc.Row.Id, "data:application/pdf;base64," + Convert.ToBase64String(report.Pdf));
		} catch (Exception error) when (error is not OutOfMemoryException) { _error = Errors.Report(error, nameof(PrintQuoteAsync)); }
		finally { _busy = false; }
	}
	/// <summary>
	/// A quote without an id after saving only reloads the list.
	/// </summary>
	private async Task QuoteSavedAsync(OrderEdit quote) { _quoteEditing = false; _filter = DocumentFilter.Open; await LoadAsync(); if (quote.Id is { } id) await OpenAsync(id); }

	/// <summary>
	/// An InvalidOperationException from GetProduct means the product is unknown and gives null.
	/// VatRate and CostPrice below follow the same rule.
	/// </summary>
	private string? ProductName(int productId) { try { return Catalog.GetProduct(productId, null).Name; } catch (InvalidOperationException) { return null; } }
	private decimal? VatRate(int productId, int? variantId) { try { return Catalog.GetProduct(productId, variantId).Accounting.VatRate; } catch (InvalidOperationException) { return null; } }
	/// <summary>
	/// The variant's cost price wins over the product's.
	/// </summary>
	private decimal? CostPrice(int productId, int? variantId) { try { var p = Catalog.GetProduct(productId, variantId); return p.VariantCostPrice ?? p.ProductCostPrice; } catch (InvalidOperationException) { return null; } }

	/// <summary>
	/// Parsing uses the invariant culture. For example, "2" gives kind 2, and text that does not
	/// parse gives the enum's zero value.
	/// </summary>
	private static BankPaymentKind PaymentKindOf(object? value) => Int32.TryParse(value?.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var kind) ? (BankPaymentKind)kind : default;
	/// <summary>
	/// "71" gives 71, while null or "abc" gives null.
	/// </summary>
	private static int? FikCodeOf(object? value) => Int32.TryParse(value?.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var code) ? code : null;

	/// <summary>Gemmer de rettede felter i indkøbsordrens hoved og lukker redigeringen.</summary>
	private Task SaveOrderHeadAsync(PurchaseOrderHead before) {
		// Nothing is saved unless a document is open and an edited head exists.
		if (_open is not { } doc || _orderHead is not { } after) return Task.CompletedTask;
		return ChangeAsync(async () => { await Docs.SavePurchaseOrderHeadAsync(doc.Row.Id, before, after); _orderHead = null; });
	}

	/// <summary>
	/// ExpectedTotal is checked before Payment, so a head that allows both gets the wider text.
	/// </summary>
	private string HeadAccessText(PurchaseInvoiceHeadAccess access) => access.ExpectedTotal ? T["Fakturaen er behandlet: kun forventet bruttobeløb, forfaldsdato og betaling kan rettes."] : access.Payment ? T["Fakturaen er bogført: kun forfaldsdato og betaling kan rettes."] : T["Fakturaen kan ikke rettes i sin nuværende status: den er betalt, kasseret eller sendt til betaling."];

	/// <summary>
	/// Edits build on _head when it already exists, so successive changes add up. Only charges of
	/// the given kind change, and an entry of "-50" is stored as 50; text that does not parse gives
	/// 0.
	/// </summary>
	private void SetCharge(PurchaseInvoiceHead head, int kind, object? value) { var current = _head ?? head; _head = current with { Charges = (current.Charges ?? Array.Empty<PurchaseCharge>()).Select(it => it.Kind == kind ? it with { Amount = Math.Abs(Number(value?.ToString() ?? "") ?? 0) } : it).ToList() }; }
	/// <summary>
	/// The expected total keeps its sign, unlike charges, and an empty entry gives 0.
	/// </summary>
	private void SetExpectedTotal(PurchaseInvoiceHead head, object? value) { _head = (_head ?? head) with { ExpectedTotal = Number(value?.ToString() ?? "") ?? 0 }; }
	/// <summary>
	/// Only the yyyy-MM-dd format is accepted. The parsed date has an unspecified kind, so the
	/// DateTimeOffset gets the local offset.
	/// </summary>
	private static DateTimeOffset? Date(object? value) => DateTime.TryParseExact(value?.ToString(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? new DateTimeOffset(date) : null;

	private Task SaveHeadAsync(PurchaseInvoiceHead before) {
		if (_open is not { } doc || _head is not { } after) return Task.CompletedTask;
		// The messages returned by the save are kept in _duplicates for display, and clearing
		// _head ends the editing.
		return ChangeAsync(async () => { var messages = await Docs.SavePurchaseInvoiceHeadAsync(doc.Row.Id, before, after); _duplicates = messages; _head = null; });
	}
}
