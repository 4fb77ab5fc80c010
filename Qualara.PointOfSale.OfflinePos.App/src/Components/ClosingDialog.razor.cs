/*
 * Drives the till-closing dialog as a small state machine whose _step field decides what
 * BuildRenderTree draws. On start, CheckAsync asks the sync service whether the register has
 * pending or failed imports; with none it loads a ClosingStart and moves to counting, otherwise it
 * shows what is blocking. The cashier's entries go straight into the ClosingStart model, which
 * supplies the expected, counted and difference figures. Perform rechecks pending imports, saves
 * the closing, performs it, settles the card terminal, waits for booking and builds the Z-report
 * lines. FinishAsync hands those lines to OnReceipt before closing the dialog.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Payments;
using Qualara.PointOfSale.OfflinePos.App.Receipts;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.App.Sync;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Shared.Payments;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Asks Sapera to calculate the till closing, lets the cashier count the drawer and - when everything the register
/// has taken is in Sapera - performs and books it. The card terminal is settled before Sapera books the closing.
/// </summary>
public class ClosingDialog : ComponentBase
{
	/// <summary>
	/// All parsing and formatting goes through da-DK, so amounts use a comma for decimals and a
	/// period for grouping, for example 1234.5 is shown as "1.234,50".
	/// </summary>
	static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	/// <summary>
	/// Normal order is Checking, then Counting, then Performing, then Done. NotInSapera is entered
	/// from Checking, from a failed start, or when Perform finds pending imports.
	/// </summary>
	enum Step { Checking, NotInSapera, Counting, Performing, Done }

	[Inject] CardTerminal Terminal { get; set; } = null!;
	[Inject] RegisterReports Reports { get; set; } = null!;
	[Inject] DeviceIdentity Identity { get; set; } = null!;
	[Inject] SyncService Sync { get; set; } = null!;
	[Inject] RegisterClosings Closings { get; set; } = null!;
	[Inject] UiErrors Errors { get; set; } = null!;
	[Inject] Texts T { get; set; } = null!;

	[Parameter] public EventCallback OnClose { get; set; }

	/// <summary>Sales still being produced on the till. They are not paid and not in Sapera, so they are not in this till close.</summary>
	[Parameter] public int InProduction { get; set; }

	/// <summary>Receipt lines after a close, put on the till slip.</summary>
	[Parameter] public EventCallback<IReadOnlyList<string>?> OnReceipt { get; set; }

	/// <summary>
	/// Starts at Checking so the first render shows the checking text while OnInitializedAsync
	/// runs.
	/// </summary>
	Step _step = Step.Checking;
	/// <summary>
	/// Null means there is no answer from the sync server, and RenderNotInSapera then shows the
	/// "cannot be reached" text instead of pending and failed details.
	/// </summary>
	Store.RegisterImportState? _imports;

	/// <summary>
	/// Holds the period and the model that every counting input changes in place. SetCount,
	/// SaveDraftAsync and PerformAsync do nothing while it is null.
	/// </summary>
	ClosingStart? _start;
	/// <summary>
	/// Null until the first save. After that, each save and perform passes this id back into
	/// SaveAsync.
	/// </summary>
	int? _settlementId;
	string? _comment;
	string? _error;
	bool _busy;
	Done? _done;

	/// <summary>Terminal settlement runs for a minute or two with nothing on the screen. This says so.</summary>
	bool _terminalRunning;
	string? _terminalOutcome;
	bool _terminalOk;

	/// <summary>The Z-report to put on the till slip on Close.</summary>
	IReadOnlyList<string>? _receipt;

	/// <summary>
	/// IsBooked controls the "not booked yet" hint, and State is the raw settlement state shown in
	/// that hint.
	/// </summary>
	sealed record Done(string Number, bool IsBooked, string State);

	/// <summary>
	/// The render tree is built by hand with literal sequence numbers, so each source position
	/// keeps a fixed number for diffing. Inside loops the same numbers repeat on every iteration.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-dialog closing-dialog");
		// Stops clicks inside the dialog from bubbling up to the overlay element.
		builder.AddEventStopPropagationAttribute(4, "onclick", true);

		builder.OpenElement(5, "h2");
		builder.AddContent(6, T["Kasseopgørelse"]);
		builder.CloseElement();

		// This warning is shown in every step because sales still in production are never part of
		// the closing.
		if (InProduction > 0)
		{
			builder.OpenElement(7, "p");
			builder.AddAttribute(8, "class", "pos-error closing-in-production");
			builder.AddContent(9, T.Format("Der er {0} salg under produktion på kassen. De er ikke betalt og kommer ikke med i opgørelsen.", InProduction));
			builder.CloseElement();
		}

		if (_error is not null)
		{
			builder.OpenElement(10, "p");
			builder.AddAttribute(11, "class", "pos-error");
			builder.AddContent(12, _error);
			builder.CloseElement();
		}

		if (_step == Step.Checking)
		{
			builder.OpenElement(13, "p");
			builder.AddAttribute(14, "class", "pos-muted");
			builder.AddContent(15, T["Tjekker at alt kassen har taget, er i Sapera …"]);
			builder.CloseElement();
		}
		else if (_step == Step.NotInSapera)
		{
			RenderNotInSapera(builder);
		}
		else if (_step == Step.Counting && _start is { } start)
		{
			RenderCounting(builder, start);
		}
		else if (_step == Step.Performing)
		{
			builder.OpenElement(218, "p");
			builder.AddAttribute(219, "class", "pos-muted");
			// While SettleTerminalAsync has _terminalRunning set, the text says the terminal is
			// settling. Otherwise it says the closing is being made and booked.
			builder.AddContent(220, _terminalRunning ? T["Terminalen afstemmer … det kan tage et par minutter"] : T["Sapera laver og bogfører kasseopgørelsen …"]);
			builder.CloseElement();
		}
		else if (_step == Step.Done && _done is { } done)
		{
			builder.OpenElement(221, "p");
			builder.AddAttribute(222, "class", "closing-done");
			builder.AddContent(223, T.Format("Kasseopgørelse {0} er lavet.", done.Number));
			builder.CloseElement();

			if (_terminalOutcome is not null)
			{
				builder.OpenElement(224, "p");
				builder.AddAttribute(225, "class", (_terminalOk ? "pos-hint" : "pos-error") + " closing-terminal");
				builder.AddContent(226, _terminalOutcome);
				// A failed settlement adds a hint to rerun it by hand. A successful one adds an
				// empty string.
				builder.AddContent(227, _terminalOk ? "" : T[" – kør den igen fra Mere → Terminalafstemning."]);
				builder.CloseElement();
			}

			if (!done.IsBooked)
			{
				builder.OpenElement(228, "p");
				builder.AddAttribute(229, "class", "pos-hint");
				builder.AddContent(230, T.Format("Sapera har ikke bogført den endnu ({0}). Se den i Sapera.", done.State));
				builder.CloseElement();
			}

			builder.OpenElement(231, "div");
			builder.AddAttribute(232, "class", "pos-actions");
			builder.OpenElement(233, "button");
			builder.AddAttribute(234, "class", "pos-primary closing-finish");
			// FinishAsync sends the stored Z-report lines before invoking OnClose.
			builder.AddAttribute(235, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(FinishAsync)));
			builder.AddContent(236, T["Luk og vis Z-rapporten"]);
			builder.CloseElement();
			builder.CloseElement();
		}

		builder.CloseElement();
		builder.CloseElement();
	}

	void RenderNotInSapera(RenderTreeBuilder builder)
	{
		// This null check is what separates "server unreachable" from "reachable but something is
		// owed". Both cases keep the close and recheck buttons.
		if (_imports is null)
		{
			builder.OpenElement(16, "p");
			builder.AddAttribute(17, "class", "closing-gate");
			builder.AddContent(18, T["Synkroniseringsserveren kan ikke nås. Kasseopgørelsen kræver forbindelse."]);
			builder.CloseElement();
		}
		else
		{
			if (_imports.Pending > 0)
			{
				builder.OpenElement(19, "p");
				builder.AddAttribute(20, "class", "closing-gate closing-pending");
				builder.AddContent(21, T.Format("{0} salg og udbetalinger er ikke i Sapera endnu. Vent til de er sendt, så de kommer med i denne opgørelse.", _imports.Pending));
				builder.CloseElement();
			}

			if (_imports.Failed.Count > 0)
			{
				builder.OpenElement(22, "p");
				builder.AddAttribute(23, "class", "closing-gate closing-failed");
				builder.AddContent(24, T.Format("{0} kunne ikke komme ind i Sapera:", _imports.Failed.Count));
				builder.CloseElement();

				builder.OpenElement(26, "ul");
				builder.AddAttribute(27, "class", "closing-failures");
				// At most ten failures are listed, although the heading gives the full count.
				foreach (var problem in _imports.Failed.Take(10))
				{
					builder.OpenElement(28, "li");
					builder.AddContent(29, problem.Kind == "payouts" ? T["Udbetaling"] : T["Salg"]);
					builder.AddContent(30, ": ");
					// Falls back to the item's Id when the failure has no message.
					builder.AddContent(31, problem.Message ?? problem.Id);
					builder.CloseElement();
				}
				builder.CloseElement();
			}
		}

		builder.OpenElement(32, "div");
		builder.AddAttribute(33, "class", "pos-actions");

		builder.OpenElement(34, "button");
		builder.AddAttribute(35, "class", "pos-secondary");
		builder.AddAttribute(36, "data-hotkey", "Escape");
		// Closing here only invokes the parent's callback. Nothing has been saved at this point.
		builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(38, T["Luk"]);
		builder.CloseElement();

		builder.OpenElement(40, "button");
		builder.AddAttribute(41, "class", "pos-secondary closing-recheck");
		builder.AddAttribute(42, "disabled", _busy);
		builder.AddAttribute(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(CheckAsync)));
		builder.AddContent(44, T["Tjek igen"]);
		builder.CloseElement();

		// Offered only when nothing is pending and something has failed. It calls StartAsync
		// directly and skips the check.
		if (_imports is { Pending: 0, Failed.Count: > 0 })
		{
			builder.OpenElement(45, "button");
			builder.AddAttribute(46, "class", "pos-danger closing-anyway");
			builder.AddAttribute(47, "disabled", _busy);
			builder.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(StartAsync)));
			builder.AddContent(49, T["Lav opgørelsen uden dem"]);
			builder.CloseElement();
		}

		builder.CloseElement();
	}

	void RenderCounting(RenderTreeBuilder builder, ClosingStart start)
	{
		var model = start.Model;

		builder.OpenElement(50, "p");
		builder.AddAttribute(51, "class", "pos-muted");
		// Both ends of the period are shown in local time. When ClosingStart has no From, a dash
		// is shown instead.
		builder.AddContent(52, T.Format("Perioden {0} - {1}",
			start.From?.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish) ?? "–",
			start.To.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish)));
		builder.CloseElement();

		if (!start.HasUnsettled)
		{
			builder.OpenElement(53, "p");
			builder.AddAttribute(54, "class", "pos-hint closing-nothing");
			builder.AddContent(55, T["Der er ingen salg siden sidste kasseopgørelse."]);
			builder.CloseElement();
		}

		if (start.OtherDrafts > 0)
		{
			builder.OpenElement(56, "p");
			builder.AddAttribute(57, "class", "pos-hint");
			builder.AddContent(58, T.Format("Der er {0} andre kasseopgørelser som kladde i Sapera.", start.OtherDrafts));
			builder.CloseElement();
		}

		if (start.MissingCardIssuers.Count > 0)
		{
			builder.OpenElement(59, "p");
			builder.AddAttribute(60, "class", "pos-hint");
			builder.AddContent(61, T.Format("Korttyper uden opsætning: {0}", string.Join(", ", start.MissingCardIssuers)));
			builder.CloseElement();
		}

		// The note-count table disappears once a typed total exists. For example, with
		// CanTypeTotal true and ManualTotal set to 500, the table is hidden, and clearing the
		// total back to null shows it again.
		if (model.CanCountNotes && (!model.CanTypeTotal || !model.ManualTotal.HasValue))
		{
			builder.OpenElement(62, "table");
			builder.AddAttribute(63, "class", "closing-count");
			builder.OpenElement(64, "thead");
			builder.OpenElement(65, "tr");
			builder.OpenElement(66, "th");
			builder.AddContent(67, T["Sedler og mønter"]);
			builder.CloseElement();
			builder.OpenElement(68, "th");
			builder.AddContent(69, T["Antal"]);
			builder.CloseElement();
			builder.OpenElement(70, "th");
			builder.AddAttribute(71, "class", "ledger-money");
			builder.AddContent(72, T["Beløb"]);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			builder.OpenElement(74, "tbody");
			foreach (var cash in model.CashTypes)
			{
				var count = model.Counts.GetValueOrDefault(cash.Id);

				builder.OpenElement(75, "tr");
				builder.OpenElement(76, "td");
				builder.AddContent(77, cash.Name);
				builder.CloseElement();

				builder.OpenElement(79, "td");
				builder.OpenElement(80, "input");
				builder.AddAttribute(81, "class", "pos-field closing-quantity");
				builder.AddAttribute(82, "data-cash", cash.Id);
				builder.AddAttribute(83, "type", "text");
				builder.AddAttribute(84, "inputmode", "numeric");
				builder.AddAttribute(85, "autocomplete", "off");
				// A null attribute value is left out of the markup, so a zero or missing count
				// shows an empty box instead of "0".
				builder.AddAttribute(86, "value", count > 0 ? count : (object?)null);
				builder.AddAttribute(87, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => SetCount(cash, e.Value)));
				builder.CloseElement();
				builder.CloseElement();

				builder.OpenElement(89, "td");
				builder.AddAttribute(90, "class", "ledger-money");
				// Each row's amount is the denomination value times its count, for example 50 × 3
				// = 150, shown as "150,00".
				builder.AddContent(91, Money(cash.Value * count));
				builder.CloseElement();
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();
		}

		if (model.CanTypeTotal)
		{
			builder.OpenElement(92, "label");
			builder.AddAttribute(93, "class", "pos-label");
			builder.AddContent(94, T["Optalt kontant i alt"]);
			builder.OpenElement(96, "input");
			builder.AddAttribute(97, "class", "pos-field closing-manual-total");
			builder.AddAttribute(98, "type", "text");
			builder.AddAttribute(99, "inputmode", "decimal");
			builder.AddAttribute(100, "autocomplete", "off");
			builder.AddAttribute(101, "value", Money(model.ManualTotal));
			// Text that cannot be parsed becomes null, which clears the manual total and brings
			// the note table back.
			builder.AddAttribute(102, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => { model.ManualTotal = Amount(e.Value); }));
			builder.CloseElement();
			builder.CloseElement();
		}

		builder.OpenElement(103, "div");
		builder.AddAttribute(104, "class", "pos-card-grid closing-cash");
		builder.OpenElement(105, "span");
		builder.AddContent(106, T["Primo i skuffen"]);
		builder.CloseElement();
		builder.OpenElement(107, "strong");
		builder.AddContent(108, Money(model.OpeningCash));
		builder.CloseElement();
		builder.OpenElement(110, "span");
		builder.AddContent(111, T["Forventet kontant"]);
		builder.CloseElement();
		builder.OpenElement(112, "strong");
		builder.AddContent(113, Money(model.ExpectedCash));
		builder.CloseElement();
		builder.OpenElement(115, "span");
		builder.AddContent(116, T["Optalt kontant"]);
		builder.CloseElement();
		builder.OpenElement(117, "strong");
		builder.AddAttribute(118, "class", "closing-counted");
		builder.AddContent(119, Money(model.CountedCash));
		builder.CloseElement();
		builder.OpenElement(121, "span");
		builder.AddContent(122, T["Difference"]);
		builder.CloseElement();
		builder.OpenElement(123, "strong");
		// OverThreshold is true only when the store threshold is above zero and DifferencePercent
		// exceeds it. For example, 2.5 against a threshold of 2 marks the difference and shows the
		// hint below, while a threshold of 0 never does.
		builder.AddAttribute(124, "class", "closing-difference " + (OverThreshold ? "pos-danger" : ""));
		builder.AddContent(125, Money(model.CashDifference));
		builder.CloseElement();
		builder.CloseElement();

		if (OverThreshold)
		{
			builder.OpenElement(126, "p");
			builder.AddAttribute(127, "class", "pos-hint closing-threshold");
			builder.AddContent(128, T.Format("Differencen er over butikkens grænse på {0} %.", start.DifferenceThresholdPercent));
			builder.CloseElement();
		}

		if (model.PaymentLines.Count > 0)
		{
			builder.OpenElement(129, "table");
			builder.AddAttribute(130, "class", "closing-payments");
			builder.OpenElement(131, "thead");
			builder.OpenElement(132, "tr");
			builder.OpenElement(133, "th");
			builder.AddContent(134, T["Betalingstype"]);
			builder.CloseElement();
			builder.OpenElement(135, "th");
			builder.AddAttribute(136, "class", "ledger-money");
			builder.AddContent(137, T["Forventet"]);
			builder.CloseElement();
			builder.OpenElement(138, "th");
			builder.AddContent(139, T["Optalt"]);
			builder.CloseElement();
			builder.OpenElement(140, "th");
			builder.AddAttribute(141, "class", "ledger-money");
			builder.AddContent(142, T["Difference"]);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			builder.OpenElement(144, "tbody");
			// The loop walks a copied list, and each onchange lambda captures its own line to
			// update it by SystemName later.
			foreach (var line in model.PaymentLines.ToList())
			{
				builder.OpenElement(145, "tr");
				builder.OpenElement(146, "td");
				builder.AddContent(147, line.Name);
				builder.CloseElement();

				builder.OpenElement(149, "td");
				builder.AddAttribute(150, "class", "ledger-money");
				builder.AddContent(151, Money(line.Expected));
				builder.CloseElement();

				builder.OpenElement(153, "td");
				builder.OpenElement(154, "input");
				builder.AddAttribute(155, "class", "pos-field closing-payment-counted");
				builder.AddAttribute(156, "data-payment", line.SystemName);
				builder.AddAttribute(157, "type", "text");
				builder.AddAttribute(158, "inputmode", "decimal");
				builder.AddAttribute(159, "autocomplete", "off");
				builder.AddAttribute(160, "value", Money(line.Counted));
				builder.AddAttribute(161, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => model.SetCounted(line.SystemName, Amount(e.Value))));
				builder.CloseElement();
				builder.CloseElement();

				builder.OpenElement(163, "td");
				builder.AddAttribute(164, "class", "ledger-money");
				// The difference cell stays empty until something has been counted for that
				// payment type.
				builder.AddContent(165, line.Counted.HasValue ? Money(line.Difference) : "");
				builder.CloseElement();
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();
		}

		builder.OpenElement(166, "div");
		builder.AddAttribute(167, "class", "pos-customer-card-row");
		builder.OpenElement(168, "label");
		builder.AddAttribute(169, "class", "pos-label");
		builder.AddContent(170, T["Til banken"]);
		builder.OpenElement(172, "input");
		builder.AddAttribute(173, "class", "pos-field closing-transfer");
		builder.AddAttribute(174, "type", "text");
		builder.AddAttribute(175, "inputmode", "decimal");
		builder.AddAttribute(176, "autocomplete", "off");
		// The bank transfer can only be edited when the model does not set it automatically.
		builder.AddAttribute(177, "disabled", model.IsTransferAutomatic);
		builder.AddAttribute(178, "value", Money(model.TransferToBank));
		// Empty or unparsable input stores 0 here, not null.
		builder.AddAttribute(179, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => { model.TransferToBank = Amount(e.Value).GetValueOrDefault(); }));
		builder.CloseElement();
		builder.CloseElement();
		builder.OpenElement(181, "label");
		builder.AddAttribute(182, "class", "pos-label");
		builder.AddContent(183, T["Tilbage i skuffen"]);
		builder.OpenElement(184, "input");
		builder.AddAttribute(185, "class", "pos-field");
		builder.AddAttribute(186, "readonly");
		builder.AddAttribute(187, "value", Money(model.LeftInDrawer));
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(189, "label");
		builder.AddAttribute(190, "class", "pos-label");
		builder.AddContent(191, T["Kommentar"]);
		builder.OpenElement(192, "textarea");
		builder.AddAttribute(193, "class", "pos-field closing-comment");
		builder.AddAttribute(194, "rows", "2");
		builder.AddAttribute(195, "value", BindConverter.FormatValue(_comment));
		// A binder together with SetUpdatesAttributeName gives the textarea two-way binding to
		// _comment, the same as @bind would.
		builder.AddAttribute(196, "onchange", EventCallback.Factory.CreateBinder(this, value => _comment = value, _comment));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(197, "div");
		builder.AddAttribute(198, "class", "pos-actions");
		builder.OpenElement(199, "button");
		builder.AddAttribute(200, "class", "pos-secondary");
		builder.AddAttribute(201, "disabled", _busy);
		builder.AddAttribute(202, "data-hotkey", "Escape");
		builder.AddAttribute(203, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(204, T["Annullér"]);
		builder.CloseElement();
		builder.OpenElement(206, "button");
		builder.AddAttribute(207, "class", "pos-secondary closing-save");
		builder.AddAttribute(208, "disabled", _busy);
		builder.AddAttribute(209, "title", T["Gemmes som kladde i Sapera"]);
		builder.AddAttribute(210, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(SaveDraftAsync)));
		builder.AddContent(211, T["Gem kladde"]);
		builder.CloseElement();
		builder.OpenElement(213, "button");
		builder.AddAttribute(214, "class", "pos-primary closing-perform");
		builder.AddAttribute(215, "disabled", _busy);
		builder.AddAttribute(216, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(PerformAsync)));
		builder.AddContent(217, T["Afslut opgørelsen"]);
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// The check runs as soon as the dialog opens, so a blocked register is reported before
	/// anything is counted.
	/// </summary>
	protected override Task OnInitializedAsync() => CheckAsync();

	/// <summary>
	/// Nothing may open a till close while the register still owes Sapera something, and the server's answer is the only
	/// place that knows. This says so before the cashier types a comment and counts notes to find out.
	/// </summary>
	async Task CheckAsync()
	{
		// _busy disables the recheck and anyway buttons while this runs. The nested StartAsync
		// also sets and clears _busy.
		_busy = true;
		_error = null;
		try
		{
			// Without a paired register id there is nothing to ask the sync server, so the dialog
			// stops at NotInSapera with this error.
			if (Identity.CashRegisterId is not { } register)
			{
				_error = T["Kassen er ikke parret med en kasse i Sapera."];
				_step = Step.NotInSapera;
				return;
			}

			// The answer is kept in _imports because RenderNotInSapera reads its Pending and
			// Failed values directly.
			_imports = await Sync.NotInMisaviaAsync(register);

			// Only a non-null answer with zero pending and zero failed imports goes straight on to
			// counting. A null answer or any outstanding item stays blocked.
			if (_imports is { Pending: 0, Failed.Count: 0 })
			{
				await StartAsync();
				return;
			}

			_step = Step.NotInSapera;
		}
		finally
		{
			_busy = false;
		}
	}

	/// <summary>
	/// Loads the calculated closing and switches to counting. Any failure other than out-of-memory
	/// sends the dialog back to NotInSapera with an error message.
	/// </summary>
	async Task StartAsync()
	{
		_busy = true;
		_error = null;
		try
		{
			_start = await Closings.StartAsync();
			_step = Step.Counting;
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// An OfflineException gets a fixed "cannot be reached" message. Other exceptions get
			// whatever text Errors.Report returns.
			_error = e is OfflineException
				? T["Sapera kan ikke nås lige nu. Kasseopgørelsen kræver forbindelse."]
				: Errors.Report(e);
			_step = Step.NotInSapera;
		}
		finally
		{
			_busy = false;
		}
	}

	/// <summary>
	/// Ignored when no closing has been started, because there is no model to write to.
	/// </summary>
	void SetCount(ClosingCashType cash, object? value)
	{
		if (_start is null)
		{
			return;
		}

		// Only a positive whole number counts. For example, "3" stores 3, while "0", "-2", "abc"
		// or an empty box removes the entry, so Counts never holds zero.
		if (int.TryParse(value?.ToString(), NumberStyles.Integer, Danish, out var count) && count > 0)
		{
			_start.Model.Counts[cash.Id] = count;
		}
		else
		{
			_start.Model.Counts.Remove(cash.Id);
		}
	}

	/// <summary>
	/// Saves without performing. The returned id is kept so that later saves and Perform pass it
	/// back in.
	/// </summary>
	async Task SaveDraftAsync()
	{
		var start = _start;
		if (start is null)
		{
			return;
		}

		await RunAsync(async () =>
		{
			// start was captured before the lambda, so a change to _start during the await does
			// not switch models.
			var id = await Closings.SaveAsync(_settlementId, start.Model, _comment);
			_settlementId = id;
		});
	}

	/// <summary>
	/// Runs inside RunAsync, so any exception ends in _error, and a failure after the switch to
	/// Performing drops back to Counting.
	/// </summary>
	async Task PerformAsync()
	{
		var start = _start;
		if (start is null || Identity.CashRegisterId is not { } register)
		{
			return;
		}

		await RunAsync(async () =>
		{
			var imports = await Sync.NotInMisaviaAsync(register);
			// This check only looks at Pending. Failed imports do not block here, which matches
			// the "without them" path. A null answer also blocks.
			if (imports is not { Pending: 0 })
			{
				_imports = imports;
				_step = Step.NotInSapera;
				return;
			}

			var id = await Closings.SaveAsync(_settlementId, start.Model, _comment);
			_settlementId = id;

			// A non-null return is an error text from the closing service. The dialog stays in
			// Counting with the saved id kept.
			var error = await Closings.PerformAsync(id);
			if (error is not null)
			{
				_error = error;
				return;
			}

			_step = Step.Performing;
			// Forces a render now, so the Performing text shows while the terminal and booking
			// awaits are running.
			StateHasChanged();

			var terminalReceipt = await SettleTerminalAsync(id);

			// The terminal is settled before booking is awaited, and its outcome is already
			// attached to the closing at this point.
			var booked = await Closings.WaitBookedAsync(id);
			// Uses the booked identifier when one exists. Otherwise it uses the numeric id, for
			// example 42 becomes "42".
			var closingId = string.IsNullOrWhiteSpace(booked.Identifier) ? id.ToString(CultureInfo.InvariantCulture) : booked.Identifier;
			// Only the AppendixesAccepted state counts as booked. Any other state shows the "not
			// booked yet" hint with the state's name.
			_done = new Done(closingId, booked.State == Qualara.PointOfSale.Web.ServiceClients.SettlementState.AppendixesAccepted, booked.State.ToString());
			_step = Step.Done;

			var slip = Reports.ZReport(closingId, start.From, booked.SettlementDate, start.Model, _comment);

			// The terminal receipt is appended after the Z-report lines, followed by a cut marker.
			// For example, "A\r\nB\r\n" becomes "A\nB\n", then "A\nB", then the lines "A" and "B",
			// and finally "{cut}".
			_receipt = terminalReceipt is not null && terminalReceipt.Length > 0
				? [.. slip, .. terminalReceipt.Replace("\r", "").TrimEnd('\n').Split('\n'), "{cut}"]
				: slip;
		});
	}

	/// <summary>
	/// Settles the card terminal before Sapera books the till closing and records the outcome on the closing.
	/// Terminals that are not configured and SoftPay terminals are skipped.
	/// </summary>
	async Task<string?> SettleTerminalAsync(int settlementId)
	{
		// Returns null in both cases, so PerformAsync adds no terminal lines to the slip.
		if (!Terminal.IsConfigured || Terminal.IsSoftpay)
		{
			return null;
		}

		_terminalRunning = true;
		StateHasChanged();

		TerminalResult result;
		try
		{
			result = await Terminal.SettleAsync();
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// A thrown exception is turned into a Failed result, so the closing still gets a
			// status and booking continues.
			result = new TerminalResult(TerminalOutcome.Failed, null, null,
				Errors.Report(e));
		}
		finally
		{
			_terminalRunning = false;
		}

		var approved = result.Outcome == TerminalOutcome.Approved;
		_terminalOutcome = approved
			? T["Terminalafstemningen er gennemført"]
			: T.Format("Terminalafstemningen blev ikke gennemført: {0}", result.Message ?? "");
		_terminalOk = approved;

		try
		{
			// Records the merchant receipt when settlement was approved and the receipt has text.
			// Otherwise it records the outcome message.
			await Closings.AddTerminalStatusAsync(settlementId, approved && result.MerchantReceipt is { Length: > 0 } slip ? slip : _terminalOutcome!);
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// A failure to record the status is only logged, so it does not stop PerformAsync from
			// waiting for booking.
			Errors.Log(e);
		}

		// The merchant receipt is printed only on approval. A failed settlement appears only as
		// on-screen text and in the recorded status.
		return approved ? result.MerchantReceipt : null;
	}

	/// <summary>
	/// When Perform never completed, _receipt is null and only OnClose is invoked.
	/// </summary>
	async Task FinishAsync()
	{
		if (_receipt is { } slip)
		{
			await OnReceipt.InvokeAsync(slip);
		}

		await OnClose.InvokeAsync();
	}

	/// <summary>
	/// Shared wrapper for the save and perform buttons. It sets _busy to disable them, clears the
	/// previous error and turns exceptions into _error.
	/// </summary>
	async Task RunAsync(Func<Task> work)
	{
		_busy = true;
		_error = null;
		try
		{
			await work();
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_error = e is OfflineException
				? T["Sapera kan ikke nås lige nu. Kasseopgørelsen kræver forbindelse."]
				: Errors.Report(e);
			// A failure after the terminal or booking steps returns to Counting, so the cashier
			// can try again with the same _settlementId.
			if (_step == Step.Performing)
			{
				_step = Step.Counting;
			}
		}
		finally
		{
			_busy = false;
		}
	}

	/// <summary>
	/// Formats with two decimals and Danish separators. Null gives an empty string, so an input
	/// with no value stays blank.
	/// </summary>
	static string Money(decimal? value) => value?.ToString("N2", Danish) ?? "";

	/// <summary>
	/// Spaces are removed before parsing. For example, "1 234,50" and "1.234,50" both give 1234.50,
	/// while "" or "x" give null.
	/// </summary>
	static decimal? Amount(object? value) =>
		decimal.TryParse(value?.ToString()?.Replace(" ", ""), NumberStyles.Number, Danish, out var amount) ? amount : null;

	/// <summary>The till follows Sapera's own <see cref="ClosingStart.DifferenceThresholdPercent"/>.</summary>
	bool OverThreshold => _start is { DifferenceThresholdPercent: > 0 } day && day.Model.DifferencePercent > day.DifferenceThresholdPercent;
}
