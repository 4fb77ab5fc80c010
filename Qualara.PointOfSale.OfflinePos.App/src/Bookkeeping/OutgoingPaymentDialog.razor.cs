/*
 * Shows a Blazor dialog that loads open supplier payables, lets the user tick which to pay, fill
 * in missing invoice numbers and FIK details, and then builds and saves a payment file.
 * OnInitializedAsync loads the entries through OutgoingPayments. Blocked decides row by row
 * whether an entry can be chosen, and Chosen keeps only ticked, unblocked entries. CreateAsync
 * sends those entries, together with any typed invoice number and FIK, and may get a file back.
 * The dialog then shows a save view, where SaveFileAsync writes the file through a JS module,
 * marks it exported and reloads the entries. Closing while a file is unsaved takes two clicks.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

public class OutgoingPaymentDialog : ComponentBase, IAsyncDisposable
{
	/// <summary>
	/// Used for dates and amounts; with "N2" an amount of 1234.5 renders as "1.234,50".
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");
	/// <summary>
	/// Ids of ticked entries; may still hold ids of entries that later became blocked, which Chosen
	/// filters out rather than removing.
	/// </summary>
	private readonly HashSet<int> _chosen = [];
	/// <summary>
	/// Invoice numbers typed for entries whose Invoice is null, keyed by entry id and stored
	/// trimmed; the presence of a key also makes the entry manual in IsManual.
	/// </summary>
	private readonly Dictionary<int, string> _typedInvoices = [];
	/// <summary>
	/// FIK details accepted by SaveFik, keyed by entry id and sent along with each chosen entry in
	/// CreateAsync.
	/// </summary>
	private readonly Dictionary<int, FikDetails> _fiks = [];
	/// <summary>
	/// Null while loading, which shows the loading text; empty after a failed load or when nothing
	/// is open.
	/// </summary>
	private IReadOnlyList<PayableEntry>? _entries;
	/// <summary>
	/// _fikCode, _fikIdentification and _fikCreditor are the edit buffer for the one open FIK row;
	/// OpenFik refills them and only SaveFik copies them into _fiks.
	/// </summary>
	private int _fikCode = 71;
	private string _fikIdentification = "";
	private string _fikCreditor = "";
	/// <summary>
	/// The file returned by CreateAsync and not yet saved; while it is set, the save view replaces
	/// the table and the Create button is hidden.
	/// </summary>
	private PaymentFile? _file;
	/// <summary>
	/// Imported on first save, reused for later saves, and released in DisposeAsync.
	/// </summary>
	private IJSObjectReference? _module;
	private string? _error;
	private string? _message;
	private bool _busy;
	/// <summary>
	/// Id of the entry whose FIK row is open, so only one row can be open at a time; null means
	/// none.
	/// </summary>
	private int? _fikEntry;
	private string? _fikProblem;
	/// <summary>
	/// Set by the first Close click while a file is unsaved, which shows the warning and relabels
	/// the button; SaveFileAsync clears it.
	/// </summary>
	private bool _confirmClose;

	[Parameter, EditorRequired]
	public DraftSummary Draft { get; set; } = default!;

	[Parameter, EditorRequired]
	public EventCallback OnClose { get; set; }

	[Inject]
	private IJSRuntime Js { get; set; } = default!;

	[Inject]
	private OutgoingPayments Payments { get; set; } = default!;

	[Inject]
	private UiErrors Errors { get; set; } = default!;

	[Inject]
	private Texts T { get; set; } = default!;

	/// <summary>
	/// Recomputed on every access from the current Blocked state, so the total, the Create button's
	/// disabled state and the list sent by CreateAsync always agree.
	/// </summary>
	private IEnumerable<PayableEntry> Chosen =>
		(_entries ?? []).Where(it => _chosen.Contains(it.Id) && Blocked(it) is null);

	/// <summary>
	/// Sequence numbers are fixed per call site: BuildEntries and BuildFikRow use 38–178, and the
	/// action bar continues at 179. New elements need numbers that do not collide with these.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-dialog outgoing-payment-dialog");
		// Stops clicks inside the dialog from reaching the overlay element.
		builder.AddEventStopPropagationAttribute(4, "onclick", true);

		builder.OpenElement(5, "div");
		builder.AddAttribute(6, "class", "pos-dialog-head");
		builder.OpenElement(7, "h2");
		builder.AddContent(8, T["Generér udgående betaling"]);
		builder.CloseElement();
		builder.AddMarkupContent(9, "\r\n\t\t\t");
		builder.OpenElement(10, "span");
		builder.AddAttribute(11, "class", "pos-muted");
		builder.AddContent(12, Draft.Name);
		builder.CloseElement();
		builder.CloseElement();

		if (_error is not null)
		{
			builder.OpenElement(13, "p");
			builder.AddAttribute(14, "class", "pos-error outgoing-error");
			builder.AddContent(15, _error);
			builder.CloseElement();
		}
		if (_message is not null)
		{
			builder.OpenElement(16, "p");
			builder.AddAttribute(17, "class", "pos-hint outgoing-message");
			builder.AddContent(18, _message);
			builder.CloseElement();
		}
		// The warning appears only after the first Close attempt, and only while a file is
		// unsaved.
		if (_confirmClose && _file is { } unsaved)
		{
			builder.OpenElement(19, "p");
			builder.AddAttribute(20, "class", "pos-error outgoing-unsaved");
			builder.AddContent(21, T.Format("Betalingsfilen {0} er ikke gemt. Betalingerne er ikke eksporteret, og filen kan dannes igen fra Udgående bankbetalinger i Sapera. Luk alligevel?",
				unsaved.FileName));
			builder.CloseElement();
		}

		// Only one of four views shows: the saved-file view takes priority, then loading, then the
		// empty message, then the table.
		if (_file is { } file)
		{
			builder.OpenElement(22, "div");
			builder.AddAttribute(23, "class", "pos-card-section ledger-confirm outgoing-file");
			builder.OpenElement(24, "span");
			builder.AddContent(25, file.FileName);
			builder.CloseElement();
			builder.AddMarkupContent(26, "\r\n\t\t\t\t");
			builder.OpenElement(27, "button");
			builder.AddAttribute(28, "class", "pos-primary outgoing-save");
			builder.AddAttribute(29, "disabled", _busy);
			builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveFileAsync));
			builder.AddContent(31, T["Gem betalingsfil"]);
			builder.CloseElement();
			builder.CloseElement();
		}
		else if (_entries is null)
		{
			builder.OpenElement(32, "p");
			builder.AddAttribute(33, "class", "pos-muted");
			builder.AddContent(34, T["Henter åbne leverandørposter …"]);
			builder.CloseElement();
		}
		else if (_entries.Count == 0)
		{
			builder.OpenElement(35, "p");
			builder.AddAttribute(36, "class", "pos-muted outgoing-none");
			builder.AddContent(37, T["Der er ingen åbne leverandørposter at betale."]);
			builder.CloseElement();
		}
		else
		{
			BuildEntries(builder, _entries);
		}

		builder.OpenElement(179, "div");
		builder.AddAttribute(180, "class", "pos-actions");
		builder.OpenElement(181, "button");
		builder.AddAttribute(182, "class", "pos-secondary outgoing-close");
		// Escape triggers the same close path, including the two-step confirmation.
		builder.AddAttribute(183, "data-hotkey", "Escape");
		builder.AddAttribute(184, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseAsync));
		builder.AddContent(185, _confirmClose ? T["Luk alligevel"] : T["Luk"]);
		builder.CloseElement();
		// Create is offered only before a file exists and when there are entries; it is disabled
		// while busy or when Chosen is empty.
		if (_file is null && _entries is { Count: > 0 })
		{
			builder.OpenElement(186, "button");
			builder.AddAttribute(187, "class", "pos-primary outgoing-create");
			builder.AddAttribute(188, "disabled", _busy || !Chosen.Any());
			builder.AddAttribute(189, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CreateAsync));
			builder.AddContent(190, T["Opret betaling"]);
			builder.CloseElement();
		}
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}

	private void BuildEntries(RenderTreeBuilder builder, IReadOnlyList<PayableEntry> entries)
	{
		builder.OpenElement(38, "div");
		builder.AddAttribute(39, "class", "outgoing-tools");
		builder.OpenElement(40, "button");
		builder.AddAttribute(41, "class", "pos-link outgoing-choose-due");
		builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChooseDue));
		builder.AddContent(43, T["Vælg forfaldne"]);
		builder.CloseElement();
		builder.AddMarkupContent(44, "\r\n\t\t\t\t");
		builder.OpenElement(45, "button");
		builder.AddAttribute(46, "class", "pos-link");
		// Clears every id, including ids of blocked entries.
		builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _chosen.Clear()));
		builder.AddContent(48, T["Fravælg alle"]);
		builder.CloseElement();
		builder.AddMarkupContent(49, "\r\n\t\t\t\t");
		builder.OpenElement(50, "span");
		builder.AddAttribute(51, "class", "outgoing-total");
		// Count and sum come from Chosen, so blocked rows that are still ticked are not counted.
		builder.AddContent(52, T.Format("Valgt: {0} poster, {1}", Chosen.Count(), Money(Chosen.Sum(it => it.ToPay))));
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(53, "\r\n\t\t\t");

		builder.OpenElement(54, "div");
		builder.AddAttribute(55, "class", "ledger-scroll outgoing-scroll");
		builder.OpenElement(56, "table");
		builder.AddAttribute(57, "class", "ledger outgoing-entries");
		builder.OpenElement(58, "thead");
		builder.OpenElement(59, "tr");
		builder.AddMarkupContent(60, "<th></th>\r\n\t\t\t\t\t\t\t");
		builder.OpenElement(61, "th");
		builder.AddContent(62, T["Leverandør"]);
		builder.CloseElement();
		builder.AddMarkupContent(63, "\r\n\t\t\t\t\t\t\t");
		builder.OpenElement(64, "th");
		builder.AddContent(65, T["Fakturanr."]);
		builder.CloseElement();
		builder.AddMarkupContent(66, "\r\n\t\t\t\t\t\t\t");
		builder.OpenElement(67, "th");
		builder.AddAttribute(68, "class", "ledger-date");
		builder.AddContent(69, T["Forfald"]);
		builder.CloseElement();
		builder.AddMarkupContent(70, "\r\n\t\t\t\t\t\t\t");
		builder.OpenElement(71, "th");
		builder.AddAttribute(72, "class", "ledger-appendix");
		builder.AddContent(73, T["Bilagsnr."]);
		builder.CloseElement();
		builder.AddMarkupContent(74, "\r\n\t\t\t\t\t\t\t");
		builder.OpenElement(75, "th");
		builder.AddContent(76, T["Tekst"]);
		builder.CloseElement();
		builder.AddMarkupContent(77, "\r\n\t\t\t\t\t\t\t");
		builder.OpenElement(78, "th");
		builder.AddAttribute(79, "class", "ledger-money");
		builder.AddContent(80, T["Til betaling"]);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(81, "\r\n\t\t\t\t\t");

		builder.OpenElement(82, "tbody");
		foreach (var entry in entries)
		{
			var blocked = Blocked(entry);
			builder.OpenElement(83, "tr");
			// Blocked rows get an extra class and a disabled checkbox; the reason is printed in
			// the text cell.
			builder.AddAttribute(84, "class", "ledger-line outgoing-entry " + (blocked is not null ? "outgoing-blocked" : ""));

			builder.OpenElement(85, "td");
			builder.OpenElement(86, "input");
			builder.AddAttribute(87, "type", "checkbox");
			builder.AddAttribute(88, "class", "outgoing-check");
			builder.AddAttribute(89, "disabled", blocked is not null);
			// Matches the Chosen filter, so a ticked entry that becomes blocked shows as unticked.
			builder.AddAttribute(90, "checked", _chosen.Contains(entry.Id) && blocked is null);
			builder.AddAttribute(91, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
				e => Toggle(entry, e.Value is true)));
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(92, "\r\n\t\t\t\t\t\t\t\t");

			builder.OpenElement(93, "td");
			builder.AddContent(94, entry.Supplier);
			builder.CloseElement();
			builder.AddMarkupContent(95, "\r\n\t\t\t\t\t\t\t\t");

			builder.OpenElement(96, "td");
			// The input appears only when the entry has no invoice number; the typed value is
			// shown from _typedInvoices.
			if (entry.Invoice is null)
			{
				builder.OpenElement(97, "input");
				builder.AddAttribute(98, "class", "pos-field outgoing-invoice-input");
				builder.AddAttribute(99, "placeholder", T["Fakturanr."]);
				builder.AddAttribute(100, "value", _typedInvoices.GetValueOrDefault(entry.Id));
				builder.AddAttribute(101, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
					e => TypeInvoice(entry, e.Value?.ToString())));
				builder.AddAttribute(102, "autocomplete", "off");
				builder.CloseElement();
			}
			else
			{
				builder.AddContent(103, entry.Invoice);
			}
			builder.CloseElement();
			builder.AddMarkupContent(104, "\r\n\t\t\t\t\t\t\t\t");

			builder.OpenElement(105, "td");
			// Due dates on or before today are highlighted; entries without a due date get no
			// class.
			builder.AddAttribute(106, "class",
				entry.DueDate is { } due && due.Date <= DateTime.Today ? "pos-error-text" : "");
			builder.AddContent(107, entry.DueDate?.ToLocalTime().ToString("dd-MM-yyyy", Danish));
			builder.CloseElement();
			builder.AddMarkupContent(108, "\r\n\t\t\t\t\t\t\t\t");

			builder.OpenElement(109, "td");
			builder.AddContent(110, entry.Appendix);
			builder.CloseElement();
			builder.AddMarkupContent(111, "\r\n\t\t\t\t\t\t\t\t");

			builder.OpenElement(112, "td");
			builder.AddContent(113, entry.Description);
			if (blocked is not null)
			{
				builder.OpenElement(114, "span");
				builder.AddAttribute(115, "class", "pos-error-text outgoing-problem");
				builder.AddContent(116, blocked);
				builder.CloseElement();
			}
			// The FIK button is shown only for manual entries; its label shows the stored FIK if
			// there is one.
			if (IsManual(entry))
			{
				builder.OpenElement(117, "button");
				builder.AddAttribute(118, "class", "pos-link outgoing-fik-open");
				builder.AddAttribute(119, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenFik(entry)));
				builder.AddContent(120, _fiks.TryGetValue(entry.Id, out var fik) ? FikText(fik) : T["Angiv FIK"]);
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.AddMarkupContent(121, "\r\n\t\t\t\t\t\t\t\t");

			builder.OpenElement(122, "td");
			builder.AddAttribute(123, "class", "ledger-money");
			builder.AddContent(124, Money(entry.ToPay));
			builder.CloseElement();
			builder.CloseElement();

			// The FIK editor is rendered as an extra row directly below its entry.
			if (_fikEntry == entry.Id)
				BuildFikRow(builder, entry);
		}
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// The inputs bind to the buffer fields, not to _fiks, so edits take effect only when SaveFik
	/// succeeds.
	/// </summary>
	private void BuildFikRow(RenderTreeBuilder builder, PayableEntry entry)
	{
		builder.OpenElement(125, "tr");
		builder.AddAttribute(126, "class", "outgoing-fik-row");
		builder.AddMarkupContent(127, "<td></td>\r\n\t\t\t\t\t\t\t\t\t");
		builder.OpenElement(128, "td");
		// The empty first cell plus colspan 6 spans the seven header columns.
		builder.AddAttribute(129, "colspan", "6");
		builder.OpenElement(130, "div");
		builder.AddAttribute(131, "class", "outgoing-fik");

		builder.OpenElement(132, "label");
		builder.AddAttribute(133, "class", "pos-label");
		builder.AddContent(134, T["Kortart"]);
		builder.AddMarkupContent(135, "\r\n\t\t\t\t\t\t\t\t\t\t\t\t");
		builder.OpenElement(136, "select");
		builder.AddAttribute(137, "class", "pos-field outgoing-fik-code");
		builder.AddAttribute(138, "value", BindConverter.FormatValue(_fikCode));
		// CreateBinder converts the selected option text back into an int for _fikCode.
		builder.AddAttribute(139, "onchange", EventCallback.Factory.CreateBinder(this, value => _fikCode = value, _fikCode));
		builder.SetUpdatesAttributeName("value");
		foreach (var code in FikDetails.Codes)
		{
			builder.OpenElement(140, "option");
			builder.AddAttribute(141, "value", code);
			builder.AddContent(142, CodeText(code));
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(143, "\r\n\t\t\t\t\t\t\t\t\t\t\t");

		builder.OpenElement(144, "label");
		builder.AddAttribute(145, "class", "pos-label");
		builder.AddContent(146, T["Betalings-id"]);
		builder.OpenElement(147, "input");
		builder.AddAttribute(148, "class", "pos-field outgoing-fik-id");
		builder.AddAttribute(149, "inputmode", "numeric");
		builder.AddAttribute(150, "autocomplete", "off");
		builder.AddAttribute(151, "value", BindConverter.FormatValue(_fikIdentification));
		builder.AddAttribute(152, "onchange", EventCallback.Factory.CreateBinder(this,
			value => _fikIdentification = value, _fikIdentification));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(153, "\r\n\t\t\t\t\t\t\t\t\t\t\t");

		builder.OpenElement(154, "label");
		builder.AddAttribute(155, "class", "pos-label");
		builder.AddContent(156, T["Kreditornr."]);
		builder.OpenElement(157, "input");
		builder.AddAttribute(158, "class", "pos-field outgoing-fik-creditor");
		builder.AddAttribute(159, "inputmode", "numeric");
		builder.AddAttribute(160, "autocomplete", "off");
		builder.AddAttribute(161, "value", BindConverter.FormatValue(_fikCreditor));
		builder.AddAttribute(162, "onchange", EventCallback.Factory.CreateBinder(this,
			value => _fikCreditor = value, _fikCreditor));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(163, "\r\n\t\t\t\t\t\t\t\t\t\t\t");

		builder.OpenElement(164, "button");
		builder.AddAttribute(165, "class", "pos-primary outgoing-fik-save");
		builder.AddAttribute(166, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SaveFik(entry)));
		builder.AddContent(167, T["Brug FIK"]);
		builder.CloseElement();
		// Remove is offered only when a FIK is already stored for this entry.
		if (_fiks.ContainsKey(entry.Id))
		{
			builder.OpenElement(168, "button");
			builder.AddAttribute(169, "class", "pos-secondary outgoing-fik-remove");
			builder.AddAttribute(170, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveFik(entry)));
			builder.AddContent(171, T["Fjern FIK"]);
			builder.CloseElement();
		}
		builder.OpenElement(172, "button");
		builder.AddAttribute(173, "class", "pos-secondary");
		// Cancel only closes the row; the stored FIK, if any, is kept.
		builder.AddAttribute(174, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _fikEntry = null));
		builder.AddContent(175, T["Annullér"]);
		builder.CloseElement();
		builder.CloseElement();

		if (_fikProblem is not null)
		{
			builder.OpenElement(176, "p");
			builder.AddAttribute(177, "class", "pos-error outgoing-fik-problem");
			builder.AddContent(178, _fikProblem);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// An entry is manual when the user typed its invoice number or when it is not an invoice.
	/// </summary>
	private bool IsManual(PayableEntry entry) =>
		_typedInvoices.ContainsKey(entry.Id) || !entry.IsInvoice;

	/// <summary>
	/// Checks run in order and return the first message, or null when the entry can be paid. An
	/// entry with no invoice and nothing typed needs a number first. A non-manual entry is blocked
	/// only by the Problem the service reported. A manual entry without payment details needs a
	/// stored FIK.
	/// </summary>
	private string? Blocked(PayableEntry entry)
	{
		if (entry.Invoice is null && !_typedInvoices.ContainsKey(entry.Id))
			return T["Skriv fakturanummeret"];

		if (!IsManual(entry))
			return entry.Problem;
		if (!entry.HasPaymentDetails && !_fiks.ContainsKey(entry.Id))
			return T["Leverandøren har hverken bankkonto eller FIK - angiv FIK"];
		return null;
	}

	/// <summary>
	/// Clearing the field removes the key, which blocks the entry again; its id stays in _chosen
	/// but Chosen ignores it.
	/// </summary>
	private void TypeInvoice(PayableEntry entry, string? value)
	{
		if (string.IsNullOrWhiteSpace(value))
			_typedInvoices.Remove(entry.Id);
		else
			_typedInvoices[entry.Id] = value.Trim();
	}

	/// <summary>
	/// Loads the stored FIK, or code 71 and empty fields when none is stored. Opening another row
	/// discards any unsaved edits in the buffer.
	/// </summary>
	private void OpenFik(PayableEntry entry)
	{
		var fik = _fiks.GetValueOrDefault(entry.Id);
		_fikEntry = entry.Id;
		_fikCode = fik?.Code ?? 71;
		_fikIdentification = fik?.Identification ?? "";
		_fikCreditor = fik?.Creditor ?? "";
		_fikProblem = null;
	}

	/// <summary>
	/// Validation comes from FikDetails.Problem. On failure the row stays open with the message; on
	/// success the FIK is stored and the row closes.
	/// </summary>
	private void SaveFik(PayableEntry entry)
	{
		var fik = new FikDetails(_fikCode, _fikCreditor.Trim(), _fikIdentification.Trim());
		var problem = fik.Problem;
		if (problem is not null)
		{
			_fikProblem = problem;
			return;
		}
		_fiks[entry.Id] = fik;
		_fikEntry = null;
		_fikProblem = null;
	}

	private void RemoveFik(PayableEntry entry)
	{
		_fiks.Remove(entry.Id);
		_fikEntry = null;
		_fikProblem = null;
	}

	/// <summary>
	/// A load failure still sets an empty list, so the dialog shows the "none" text next to the
	/// reported error. OutOfMemoryException is not caught.
	/// </summary>
	protected override async Task OnInitializedAsync()
	{
		try
		{
			_entries = await Payments.EntriesAsync();
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_entries = [];
			_error = Errors.Report(ex);
		}
	}

	private void Toggle(PayableEntry entry, bool on)
	{
		if (on)
			_chosen.Add(entry.Id);
		else
			_chosen.Remove(entry.Id);
	}

	/// <summary>
	/// Only adds ids and never removes them. An entry without a DueDate falls back to Date, so one
	/// dated yesterday with no due date is picked.
	/// </summary>
	private void ChooseDue()
	{
		foreach (var entry in (_entries ?? []).Where(it =>
			Blocked(it) is null && (it.DueDate ?? it.Date).Date <= DateTime.Today))
			_chosen.Add(entry.Id);
	}

	/// <summary>
	/// The outcome decides the next view. A problem shows the error, and a success with a file
	/// switches to the save view. A success without a file clears the selection and reloads the
	/// list. _file is assigned from the result in every case.
	/// </summary>
	private async Task CreateAsync()
	{
		_error = null;
		_message = null;
		_busy = true;
		try
		{
			var result = await Payments.CreateAsync(Draft, Chosen.Select(it => new PayableChoice(it,
				_typedInvoices.GetValueOrDefault(it.Id), _fiks.GetValueOrDefault(it.Id))).ToList());
			if (result.IsProblem)
				_error = result.Message;
			else
				_message = result.Message;
			_file = result.File;
			if (!result.IsProblem && result.File is null)
			{
				_chosen.Clear();
				_entries = await Payments.EntriesAsync();
			}
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_error = Errors.Report(ex);
		}
		finally
		{
			_busy = false;
		}
	}

	/// <summary>
	/// The file is copied to a local first. If the user cancels the save dialog, the file stays
	/// pending and finally still resets _busy.
	/// </summary>
	private async Task SaveFileAsync()
	{
		var file = _file;
		if (file is null)
			return;
		_error = null;
		_busy = true;
		// Hides the close warning, so a later Close asks for confirmation again.
		_confirmClose = false;
		try
		{
			_module ??= await Js.InvokeAsync<IJSObjectReference>("import",
				"./_content/Qualara.PointOfSale.OfflinePos.Shared/savefile.js");
			var saved = await _module.InvokeAsync<string>("saveAs", file.FileName, file.Content);
			if (saved == "cancelled")
				return;
			// Runs only after a successful save; if it throws, _file stays set so the user can
			// save again.
			await Payments.MarkExportedAsync(file);
			_message = T.Format("Betalingsfilen {0} er gemt, og betalingerne er markeret som eksporteret.",
				file.FileName);
			_file = null;
			_chosen.Clear();
			_entries = await Payments.EntriesAsync();
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_error = Errors.Report(ex);
		}
		finally
		{
			_busy = false;
		}
	}

	/// <summary>
	/// With an unsaved file, the first call only arms the confirmation and the second one closes.
	/// </summary>
	private async Task CloseAsync()
	{
		if (_file is not null && !_confirmClose)
		{
			_confirmClose = true;
			return;
		}
		await OnClose.InvokeAsync();
	}

	/// <summary>
	/// Formats the code with two digits and a plus sign, e.g. 71 becomes "+71" and 1 becomes "+01".
	/// </summary>
	private static string CodeText(int code) =>
		"+" + code.ToString("00", CultureInfo.InvariantCulture);

	/// <summary>
	/// For code 71, identification "123" and creditor "456" this gives "FIK +71&lt;123+456&lt;".
	/// </summary>
	private static string FikText(FikDetails fik) =>
		$"FIK {CodeText(fik.Code)}<{fik.Identification}+{fik.Creditor}<";

	private static string Money(decimal amount) => amount.ToString("N2", Danish);

	/// <summary>
	/// A JSDisconnectedException is swallowed, since the JS side may already be gone when the
	/// component is disposed.
	/// </summary>
	public async ValueTask DisposeAsync()
	{
		if (_module is not null)
		{
			try
			{
				await _module.DisposeAsync();
			}
			catch (JSDisconnectedException)
			{
			}
		}
	}
}
