/*
 * Renders a form for starting an interest calculation on a remote service, and a grid of earlier
 * runs, by building the Blazor render tree by hand. OnInitializedAsync loads the service's setup,
 * debtor categories, drafts and past runs, and uses the setup to fill the form's defaults. The run
 * button calls RunAsync(false), which hands the form fields to StartAsync. If the result lists
 * customers with pending settlements, _pending is set and the next render shows a confirmation
 * that calls RunAsync(true). The customer picker adds to _customers through PickAsync, and _busy
 * disables the run buttons while a load or run is in progress.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Components;
using Components.Grid;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.BulkOperations.Models;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Online;
using JalbeZa;

/// Lets the operator start an interest calculation in Sapera: on a chosen debtor group — or
/// for selected customers — into a chosen daybook draft at a chosen rate, and lists the runs
/// that have been made before.
///
/// Sapera first checks, per customer, whether there are unsettled items with both plus and minus
/// sides. If so, those customers are listed and the operator decides whether to run anyway.

public class InterestPanel : ComponentBase
{
	/// <summary>
	/// Used only to format the rate and minimum amount in the grid with "N2", so they get a decimal
	/// comma and a dot for thousands, e.g. 1234.5 shows as "1.234,50".
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	/// <summary>
	/// Empty until OnInitializedAsync loads them. If loading fails, the select keeps only its
	/// placeholder option.
	/// </summary>
	private IReadOnlyList<InterestChoice<string>> _categories = [];
	private IReadOnlyList<InterestChoice<int>> _drafts = [];
	private IReadOnlyList<GridColumn<InterestRun>> _runColumns = [];
	/// <summary>
	/// Customers chosen for a customer-mode run. PickAsync keeps the Ids unique, and the remove
	/// button matches an entry by value-tuple equality on both Id and Name.
	/// </summary>
	private readonly List<(int Id, string Name)> _customers = new();
	/// <summary>
	/// Null until loaded. RunAsync does nothing while it is null, and it also serves as the base
	/// that a successful start updates with the rate and minimum used.
	/// </summary>
	private InterestSetup? _setup;
	/// <summary>
	/// Null shows the loading text, an empty list shows the "no runs" text, and anything else fills
	/// the grid.
	/// </summary>
	private IReadOnlyList<InterestRun>? _runs;
	/// <summary>
	/// Names returned when the service reports pending settlements. A non-empty list shows the
	/// confirmation block. It is cleared by the "no" button and at the start of every run.
	/// </summary>
	private IReadOnlyList<string>? _pending;
	/// <summary>
	/// An empty string means no category is chosen, matching the placeholder option's empty value.
	/// CanRun requires it to be non-empty only in category mode.
	/// </summary>
	private string _category = "";
	/// <summary>
	/// Only selects the mode. The chosen category and the customer list are both kept, so switching
	/// back and forth loses neither.
	/// </summary>
	private bool _byCustomers;
	private bool _pick;
	/// <summary>
	/// Zero means no draft: the placeholder option carries the value "0", and CanRun requires a
	/// value above zero.
	/// </summary>
	private int _draftId;
	/// <summary>
	/// Nullable so that an empty number input binds to null, which both CanRun and RunAsync treat
	/// as "not entered".
	/// </summary>
	private decimal? _rate;
	private decimal? _minimum;
	private DateTime? _excludeBefore;
	/// <summary>
	/// True while loading or running. It disables the run and run-anyway buttons and is checked by
	/// CanRun.
	/// </summary>
	private bool _busy;
	/// <summary>
	/// Set on load or run failure and shown at the top, while _message carries the outcome of a
	/// run. RunAsync clears both at its start.
	/// </summary>
	private string? _error;
	private string? _message;

	[Inject]
	private RegisterAccess Access { get; set; } = default!;

	[Inject]
	private Interest InterestCalc { get; set; } = default!;

	[Inject]
	private UiErrors Errors { get; set; } = default!;

	[Inject]
	private Texts T { get; set; } = default!;

	/// <summary>
	/// The sequence numbers are fixed per source position, not per element instance, so the ones
	/// inside loops repeat for each item. This lets the diff match elements across renders, and
	/// changing them reorders how Blazor compares the tree.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "interest-panel");

		if (_error is not null)
		{
			builder.OpenElement(2, "p");
			builder.AddAttribute(3, "class", "pos-error");
			builder.AddContent(4, _error);
			builder.CloseElement();
		}

		if (_message is not null)
		{
			builder.OpenElement(5, "p");
			builder.AddAttribute(6, "class", "pos-hint interest-message");
			builder.AddContent(7, _message);
			builder.CloseElement();
		}

		// An empty list renders nothing, the same as null.
		if (_pending is { Count: > 0 } pending)
		{
			builder.OpenElement(8, "div");
			builder.AddAttribute(9, "class", "pos-card-section interest-pending");

			builder.OpenElement(10, "span");
			builder.AddContent(11, T["Disse kunder har uudlignede poster med både plus og minus:"]);
			builder.CloseElement();
			builder.AddMarkupContent(12, "\n\t\t\t");

			builder.OpenElement(13, "ul");
			foreach (string name in pending)
			{
				builder.OpenElement(14, "li");
				builder.AddContent(15, name);
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.AddMarkupContent(16, "\n\t\t\t");

			builder.OpenElement(17, "span");
			builder.AddContent(18, T["Skal Sapera beregne renter alligevel?"]);
			builder.CloseElement();
			builder.AddMarkupContent(19, "\n\t\t\t");

			builder.OpenElement(20, "div");
			builder.AddAttribute(21, "class", "pos-actions");

			builder.OpenElement(22, "button");
			builder.AddAttribute(23, "class", "pos-secondary");
			// Declining only hides the list. Nothing is sent to the service.
			builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _pending = null; }));
			builder.AddContent(25, T["Nej"]);
			builder.CloseElement();
			builder.AddMarkupContent(26, "\n\t\t\t\t");

			builder.OpenElement(27, "button");
			builder.AddAttribute(28, "class", "pos-primary interest-run-anyway");
			builder.AddAttribute(29, "disabled", _busy);
			// Repeats the run with the same form values but tells the service to skip the
			// pending-settlement check.
			builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RunAsync(true)));
			builder.AddContent(31, T["Ja, beregn renter"]);
			builder.CloseElement();

			builder.CloseElement();
			builder.CloseElement();
		}

		builder.OpenElement(32, "div");
		builder.AddAttribute(33, "class", "interest-columns");

		builder.OpenElement(34, "div");
		builder.AddAttribute(35, "class", "pos-card-section interest-form");

		builder.OpenElement(36, "h4");
		builder.AddContent(37, T["Beregn renter"]);
		builder.CloseElement();
		builder.AddMarkupContent(38, "\n\t\t\t");

		builder.OpenElement(39, "div");
		builder.AddAttribute(40, "class", "interest-who");

		builder.OpenElement(41, "button");
		// The active mode's button gets the primary style, and the other gets the secondary style.
		builder.AddAttribute(42, "class", (_byCustomers ? "pos-secondary" : "pos-primary") + " interest-by-category");
		builder.AddAttribute(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _byCustomers = false; }));
		builder.AddContent(44, T["Debitorkategori"]);
		builder.CloseElement();
		builder.AddMarkupContent(45, "\n\t\t\t\t");

		builder.OpenElement(46, "button");
		builder.AddAttribute(47, "class", (_byCustomers ? "pos-primary" : "pos-secondary") + " interest-by-customers");
		builder.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _byCustomers = true; }));
		// The count is shown even in category mode, where the selected customers are ignored by
		// the run.
		builder.AddContent(49, T.Format("Valgte kunder ({0})", _customers.Count));
		builder.CloseElement();

		builder.CloseElement();

		if (_byCustomers)
		{
			builder.OpenElement(50, "div");
			builder.AddAttribute(51, "class", "interest-customers");

			foreach ((int Id, string Name) customer in _customers)
			{
				builder.OpenElement(52, "span");
				builder.AddAttribute(53, "class", "pos-chip interest-customer");
				builder.AddContent(54, customer.Name);
				builder.AddContent(55, " ");

				builder.OpenElement(56, "button");
				builder.AddAttribute(57, "class", "pos-link");
				builder.AddAttribute(58, "title", T["Fjern"]);
				// Each lambda captures its own iteration's tuple. List.Remove deletes the first
				// entry equal to it, which is unique because PickAsync never adds a second entry
				// with the same Id.
				builder.AddAttribute(59, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _customers.Remove(customer); }));
				builder.AddMarkupContent(60, "×");
				builder.CloseElement();

				builder.CloseElement();
			}

			builder.OpenElement(61, "button");
			builder.AddAttribute(62, "class", "pos-link interest-add-customer");
			builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _pick = true; }));
			builder.AddContent(64, T["Tilføj kunde"]);
			builder.CloseElement();

			builder.CloseElement();
		}
		else
		{
			builder.OpenElement(65, "label");
			builder.AddAttribute(66, "class", "pos-label");
			builder.AddContent(67, T["Debitorkategori"]);
			builder.AddMarkupContent(68, "\n\t\t\t\t\t");

			builder.OpenElement(69, "select");
			builder.AddAttribute(70, "class", "pos-field interest-category");
			builder.AddAttribute(71, "value", BindConverter.FormatValue(_category, culture: null));
			builder.AddAttribute(72, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => _category = value, _category, null));
			// Marks the bound value attribute as updated by the onchange event, so the renderer
			// keeps the browser's current selection in step with _category.
			builder.SetUpdatesAttributeName("value");

			builder.OpenElement(73, "option");
			builder.AddAttribute(74, "value");
			builder.AddContent(75, T["Vælg …"]);
			builder.CloseElement();

			foreach (InterestChoice<string> category in _categories)
			{
				builder.OpenElement(76, "option");
				builder.AddAttribute(77, "value", category.Value);
				builder.AddContent(78, category.Name);
				builder.CloseElement();
			}

			builder.CloseElement();
			builder.CloseElement();
		}

		builder.OpenElement(79, "label");
		builder.AddAttribute(80, "class", "pos-label");
		builder.AddContent(81, T["Kladde"]);
		builder.AddMarkupContent(82, "\n\t\t\t\t");

		builder.OpenElement(83, "select");
		builder.AddAttribute(84, "class", "pos-field interest-draft");
		builder.AddAttribute(85, "value", BindConverter.FormatValue(_draftId, culture: null));
		// The option values are draft ids, so the binder parses the chosen value back into an int;
		// the placeholder gives 0.
		builder.AddAttribute(86, "onchange", EventCallback.Factory.CreateBinder(this, (int value) => _draftId = value, _draftId, null));
		builder.SetUpdatesAttributeName("value");

		builder.OpenElement(87, "option");
		builder.AddAttribute(88, "value", "0");
		builder.AddContent(89, T["Vælg …"]);
		builder.CloseElement();

		foreach (InterestChoice<int> draft in _drafts)
		{
			builder.OpenElement(90, "option");
			builder.AddAttribute(91, "value", draft.Value);
			builder.AddContent(92, draft.Name);
			builder.CloseElement();
		}

		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(93, "\n\t\t\t");

		builder.OpenElement(94, "div");
		builder.AddAttribute(95, "class", "interest-amounts");

		builder.OpenElement(96, "label");
		builder.AddAttribute(97, "class", "pos-label");
		builder.AddContent(98, T["Rentesats %"]);
		builder.OpenElement(99, "input");
		builder.AddAttribute(100, "class", "pos-field interest-rate");
		builder.AddAttribute(101, "type", "number");
		builder.AddAttribute(102, "step", "0.01");
		builder.AddAttribute(103, "min", "0");
		// Invariant culture makes the number input get a dot as the decimal separator, which HTML
		// number inputs expect: 8.5 renders as "8.5", not "8,5". Binding on oninput updates _rate
		// on every keystroke, so CanRun follows the typing.
		builder.AddAttribute(104, "value", BindConverter.FormatValue(_rate, CultureInfo.InvariantCulture));
		builder.AddAttribute(105, "oninput", EventCallback.Factory.CreateBinder(this, (decimal? value) => _rate = value, _rate, CultureInfo.InvariantCulture));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(106, "\n\t\t\t\t");

		builder.OpenElement(107, "label");
		builder.AddAttribute(108, "class", "pos-label");
		builder.AddContent(109, T["Mindste rentebeløb"]);
		builder.OpenElement(110, "input");
		builder.AddAttribute(111, "class", "pos-field interest-minimum");
		builder.AddAttribute(112, "type", "number");
		builder.AddAttribute(113, "step", "0.01");
		builder.AddAttribute(114, "min", "0");
		builder.AddAttribute(115, "value", BindConverter.FormatValue(_minimum, CultureInfo.InvariantCulture));
		builder.AddAttribute(116, "oninput", EventCallback.Factory.CreateBinder(this, (decimal? value) => _minimum = value, _minimum, CultureInfo.InvariantCulture));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
		builder.AddMarkupContent(117, "\n\t\t\t");

		builder.OpenElement(118, "label");
		builder.AddAttribute(119, "class", "pos-label");
		builder.AddContent(120, T["Ikke poster før"]);
		builder.OpenElement(121, "input");
		builder.AddAttribute(122, "class", "pos-field interest-exclude");
		builder.AddAttribute(123, "type", "date");
		// The pattern yyyy-MM-dd is the value format of an HTML date input. Formatting and parsing
		// both use the same pattern.
		builder.AddAttribute(124, "value", BindConverter.FormatValue(_excludeBefore, "yyyy-MM-dd", CultureInfo.InvariantCulture));
		builder.AddAttribute(125, "onchange", EventCallback.Factory.CreateBinder(this, (DateTime? value) => _excludeBefore = value, _excludeBefore, "yyyy-MM-dd", CultureInfo.InvariantCulture));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();

		// Shows a summary of the service's own setup, such as the period, the grace days and
		// whether reminders are required. It appears only once the setup has loaded.
		if (_setup is { } setup)
		{
			builder.OpenElement(126, "p");
			builder.AddAttribute(127, "class", "pos-muted interest-setup");
			builder.AddContent(128, T.Format(
				"Fra Saperas renteopsætning: rente pr. {0} · {1} dages respit · {2} · {3}",
				PeriodName(setup.Period),
				setup.ToleranceDays,
				setup.OnlyAfterReminder ? T["kun efter rykker"] : T["også uden rykker"],
				setup.AggregatePerCustomer ? T["samlet pr. kunde"] : T["pr. post"]));
			builder.CloseElement();
		}

		builder.OpenElement(129, "div");
		builder.AddAttribute(130, "class", "pos-actions");

		builder.OpenElement(131, "button");
		builder.AddAttribute(132, "class", "pos-primary interest-run");
		builder.AddAttribute(133, "disabled", !CanRun);
		// The title appears only when offline. A null attribute value makes Blazor omit the
		// attribute.
		builder.AddAttribute(134, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
		builder.AddAttribute(135, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RunAsync(false)));
		builder.AddContent(136, T["Beregn renter"]);
		builder.CloseElement();
		builder.AddMarkupContent(137, "\n\t\t\t\t");

		builder.OpenElement(138, "span");
		builder.AddAttribute(139, "class", "pos-muted");
		builder.AddContent(140, T["Renterne bogføres i kladden."]);
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(141, "\n\t\t");

		builder.OpenElement(142, "div");
		builder.AddAttribute(143, "class", "pos-card-section interest-runs");

		builder.OpenElement(144, "h4");
		builder.AddContent(145, T["Tidligere rentekørsler"]);
		builder.CloseElement();

		if (_runs is null)
		{
			builder.OpenElement(146, "p");
			builder.AddAttribute(147, "class", "pos-muted");
			builder.AddContent(148, T["Henter …"]);
			builder.CloseElement();
		}
		else if (_runs.Count == 0)
		{
			builder.OpenElement(149, "p");
			builder.AddAttribute(150, "class", "pos-muted");
			builder.AddContent(151, T["Der er ingen rentekørsler endnu."]);
			builder.CloseElement();
		}
		else
		{
			// The runs grid gets the column definitions built in OnInitializedAsync plus a fixed
			// Name.
			builder.OpenComponent<DataGrid<InterestRun>>(152);
			builder.AddComponentParameter(153, "Name", "InterestCalculationRequisitions");
			builder.AddComponentParameter(154, "Columns", _runColumns);
			builder.AddComponentParameter(155, "Rows", _runs);
			builder.CloseComponent();
		}

		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		// The picker is rendered after and outside the panel's main div. Both of its callbacks
		// close it.
		if (_pick)
		{
			builder.OpenComponent<CustomerPicker>(156);
			builder.AddComponentParameter(157, "OnPick", EventCallback.Factory.Create<CustomerListItem>(this, PickAsync));
			builder.AddComponentParameter(158, "OnClose", EventCallback.Factory.Create(this, () => { _pick = false; }));
			builder.CloseComponent();
		}
	}

	/// <summary>
	/// First builds the grid columns, then loads the setup, the categories, the drafts and the runs
	/// in that order. The first failure stops the remaining loads.
	/// </summary>
	protected override async Task OnInitializedAsync()
	{
		// The rate and minimum columns start hidden. A run without a timestamp shows an empty "run
		// at" cell, and its local time is formatted as dd-MM-yyyy HH:mm.
		IReadOnlyList<GridColumn<InterestRun>> columns =
		[
			new()
			{
				Key = "CreatedAt",
				Caption = T["Kørt"],
				Filter = GridFilterKind.DateRange,
				Text = it => it.At?.ToLocalTime().ToString("dd-MM-yyyy HH:mm", CultureInfo.InvariantCulture) ?? "",
				Date = it => it.At
			},
			new()
			{
				Key = "UserName",
				Caption = T["Af"],
				Filter = GridFilterKind.Options,
				Text = it => it.By
			},
			new()
			{
				Key = "State",
				Caption = T["Status"],
				Filter = GridFilterKind.Options,
				Text = StateName
			},
			new()
			{
				Key = "DefaultRate",
				Caption = T["Rentesats %"],
				Text = it => it.Rate.ToString("N2", Danish),
				Number = it => it.Rate,
				InitiallyHidden = true
			},
			new()
			{
				Key = "MinimumAmount",
				Caption = T["Mindste rentebeløb"],
				Text = it => it.MinimumAmount.ToString("N2", Danish),
				Number = it => it.MinimumAmount,
				InitiallyHidden = true
			}
		];
		// Assigned before any awaited call, so the columns exist even when loading fails.
		_runColumns = columns;

		_busy = true;
		_error = null;
		try
		{
			_setup = await InterestCalc.SetupAsync();
			_categories = await InterestCalc.CategoriesAsync();
			// After the drafts load, the setup's rate, minimum and draft become the form's
			// starting values. A null DraftId maps to 0, which leaves the draft placeholder
			// selected.
			_drafts = await InterestCalc.DraftChoicesAsync();
			(_rate, _minimum, _draftId) = (_setup.Rate, _setup.MinimumAmount, _setup.DraftId ?? 0);
			// .Date drops the time of day, so the date input and the exclusion work on whole days.
			_excludeBefore = _setup.ExcludeEarlierThan?.Date;
			_runs = await InterestCalc.RunsAsync();
		}
		catch (Exception failure) when (failure is not OutOfMemoryException)
		{
			// The runs load last, so after any failure here they are still null. Replacing null
			// with an empty list swaps the endless loading text for the "no runs" text.
			_runs ??= [];
			// OfflineException gets a fixed "cannot be reached" text. Any other failure is passed
			// to Errors.Report, and what it returns becomes the shown text.
			_error = failure is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(failure);
		}
		finally
		{
			_busy = false;
		}
	}

	/// <summary>
	/// Closes the picker and adds the customer unless one with the same Id is already listed, so a
	/// repeated pick changes nothing. Nothing here is awaited, so it returns a completed task.
	/// </summary>
	private Task PickAsync(CustomerListItem customer)
	{
		_pick = false;
		int id = customer.Id;
		if (_customers.All(it => it.Id != id))
			_customers.Add((id, customer.Name));
		return Task.CompletedTask;
	}

	/// <summary>
	/// Returns silently when the setup, rate or minimum is missing. Otherwise it clears the
	/// previous message, error and confirmation list so they never mix with this run's outcome.
	/// </summary>
	private async Task RunAsync(bool skipPendingCheck)
	{
		if (_setup is null || _rate is not { } rate || _minimum is not { } minimum)
			return;

		_busy = true;
		_error = null;
		_message = null;
		_pending = null;
		try
		{
			// In customer mode the category is null and the chosen Ids are sent. In category mode
			// the Id list is empty. The date from the input has Unspecified kind, so the
			// DateTimeOffset constructor gives it the local time zone's offset.
			InterestStart result = await InterestCalc.StartAsync(
				categorySystemName: _byCustomers ? null : _category,
				customerIds: _byCustomers ? _customers.Select(it => it.Id).ToList() : [],
				draftId: _draftId,
				rate: rate,
				minimumAmount: minimum,
				excludeEarlierThan: _excludeBefore is { } at ? new DateTimeOffset(at) : null,
				skipPendingCheck: skipPendingCheck,
				setup: _setup);

			// Starting it is a default for the next run too.
			_setup = _setup with { Rate = rate, MinimumAmount = minimum };

			switch (result.Kind)
			{
				case StartInterestCalculationResultKind.Success:
					// Renders the state after the start before awaiting WaitAsync, so the panel
					// shows the cleared messages and disabled buttons while it waits.
					StateHasChanged();
					// Without a RunId, done stays null and falls to the last arm, giving the
					// "still calculating" message.
					BulkOperationStatus? done = result.RunId is { } runId
						? await InterestCalc.WaitAsync(runId)
						: null;

					// The arm with a failed count must come before the plain completed arm, or it
					// would never match. For example, TotalCount 12 and FailedCount 2 gives the
					// "12 customers, 2 failed" text. A run still queued or running ends in the
					// last arm.
					_message = done switch
					{
						{ State: BulkOperationState.Completed } when done.FailedCount > 0 => T.Format(
							"Renterne er beregnet: {0} kunder, {1} fejlede.", done.TotalCount, done.FailedCount),
						{ State: BulkOperationState.Completed } => T.Format(
							"Renterne er beregnet for {0} kunder og ligger i kladden.", done.TotalCount),
						{ State: BulkOperationState.Cancelled } => T["Rentekørslen blev annulleret i Sapera."],
						_ => T["Sapera beregner stadig renterne. Se kørslen i listen om lidt."]
					};
					break;

				case StartInterestCalculationResultKind.NoDebtors:
					_message = T["Der er ingen debitorer for det valgte."];
					break;

				// Only sets the confirmation list and leaves _message null. The render then asks
				// whether to run anyway.
				case StartInterestCalculationResultKind.DebtorsHavePendingSettlements:
					_pending = result.DebtorsWithPendingSettlements;
					break;

				default:
					// An unknown kind throws, and the catch below turns it into the shown error.
					throw ExhaustiveMatch.Failed(result.Kind);
			}

			// The runs list is reloaded after each handled outcome, so a new run appears. It is
			// not reloaded when anything above throws.
			_runs = await InterestCalc.RunsAsync();
		}
		catch (Exception failure) when (failure is not OutOfMemoryException)
		{
			_error = failure is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(failure);
		}
		finally
		{
			_busy = false;
		}
	}

	/// <summary>
	/// The rate must be above zero, but a minimum of zero is allowed. For example, rate 8, minimum
	/// 0, draft 3 and category "A" enables the button when online and idle, while a rate of 0 does
	/// not.
	/// </summary>
	private bool CanRun => !_busy && Access.IsOnline && _draftId > 0 && _rate is > 0
		&& _minimum is >= 0 && (_byCustomers ? _customers.Count > 0 : _category.Length > 0);

	/// <summary>
	/// A completed run with a Failed count of null or 0 shows the plain "done" text. An unknown
	/// state throws while the grid formats the cell.
	/// </summary>
	private string StateName(InterestRun run) => run.State switch
	{
		BulkOperationState.Queued => T["Venter"],
		BulkOperationState.Running => T["I gang"],
		BulkOperationState.Completed => run.Failed is > 0 ? T.Format("Færdig, {0} fejlede", run.Failed) : T["Færdig"],
		BulkOperationState.Cancelled => T["Annulleret"],
		_ => throw ExhaustiveMatch.Failed(run.State)
	};

	/// <summary>
	/// Each period maps to a key that T translates. An unknown period throws during rendering of
	/// the setup summary.
	/// </summary>
	private string PeriodName(InterestPeriod period) => T[period switch
	{
		InterestPeriod.Month => Texts.K("måned"),
		InterestPeriod.Quarter => Texts.K("kvartal"),
		InterestPeriod.HalfYear => Texts.K("halvår"),
		InterestPeriod.Year => Texts.K("år"),
		_ => throw ExhaustiveMatch.Failed(period)
	}];
}
