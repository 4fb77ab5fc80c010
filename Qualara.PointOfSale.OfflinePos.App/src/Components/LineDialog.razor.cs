/*
 * Renders a modal dialog for editing one basket line: quantity steppers, a manual line discount, a
 * stock location picker, label printing, draft dialogs, and return, remove and close actions. Each
 * change to the line goes through the injected SaleSession, and every render reads the line again,
 * so the component keeps only local UI state. That state is the chosen discount kind and typed
 * value, the printing flag, the label status message, and two flags that open the child draft
 * dialogs. OnInitialized seeds the discount fields from any existing manual discount and caches
 * the selectable locations once. Removing and closing are handed to the parent through OnRemove
 * and OnClose.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Shared.Printing;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class LineDialog : ComponentBase
{
	/// <summary>
	/// The quantity counts as a label or draft count only when it is a whole number of at least 1,
	/// so 3 gives 3, while 2.5, 0.4, 0 or a negative quantity all give 1.
	/// </summary>
	private int LabelCount => Line.Quantity >= 1 && Line.Quantity == Math.Floor(Line.Quantity) ? (int)Line.Quantity : 1;

	/// <summary>
	/// Supplies the login state and the permissions that decide which draft buttons appear.
	/// </summary>
	[Inject] private RegisterAccess Access { get; set; } = null!;

	/// <summary>
	/// When Current is null, the print button is not rendered.
	/// </summary>
	[Inject] private LabelPrinter Labels { get; set; } = null!;

	[Inject] private LabelDrafts Drafts { get; set; } = null!;

	[Inject] private SaleSession Sale { get; set; } = null!;

	[Inject] private UiErrors Errors { get; set; } = null!;

	[Inject] private Texts T { get; set; } = null!;

	/// <summary>
	/// Read on every render, so edits made through Sale show up in the re-render that follows each
	/// handler.
	/// </summary>
	[Parameter, EditorRequired] public BasketLine Line { get; set; } = null!;

	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	[Parameter, EditorRequired] public EventCallback OnRemove { get; set; }

	// --- Labels and drafts -----------------------------------------------------

	private bool _addToDraft;
	/// <summary>
	/// While true, the stock draft dialog renders after the overlay; the child's OnClose sets it
	/// back to false.
	/// </summary>
	private bool _addToStockDraft;
	/// <summary>
	/// Disables the print button while PrintAsync is awaited; the async handler re-renders once
	/// before the await completes, so the disabled state is visible.
	/// </summary>
	private bool _printing;
	/// <summary>
	/// Null hides the status paragraph; the print result and both draft dialogs share this field.
	/// </summary>
	private string? _labelMessage;
	/// <summary>
	/// Selects hint styling when true and error styling when false.
	/// </summary>
	private bool _labelOk;

	/// <summary>
	/// Sends a single-entry batch that pairs the draft label for this product and variant with
	/// LabelCount copies.
	/// </summary>
	private async Task PrintLabelAsync()
	{
		_printing = true;
		var message = await Labels.PrintAsync([(Drafts.Label(Line.Product.ProductId, Line.Product.VariantId), LabelCount)]);
		_printing = false;
		// A null result from PrintAsync counts as success, and any returned text is shown as the
		// error.
		_labelOk = message is null;
		// On success the text reports the copies sent, e.g. a quantity of 4 yields the plural
		// message with 4.
		_labelMessage = message
			?? (LabelCount == 1 ? T["Label sendt til labelprinteren."] : T.Format("{0} labels sendt til labelprinteren.", LabelCount));
	}

	/// <summary>
	/// Both draft dialogs report their success text here, so it is always styled as a hint.
	/// </summary>
	private void DraftAdded(string message)
	{
		_labelOk = true;
		_labelMessage = message;
	}

	// --- Manual discount ------------------------------------------------------

	private LineDiscountKind _kind = LineDiscountKind.Percent;
	/// <summary>
	/// The typed or quick-picked discount value; null keeps the submit button disabled.
	/// </summary>
	private decimal? _value;

	/// <summary>
	/// The fallback arm covers NetPrice, the only remaining kind offered by the buttons.
	/// </summary>
	private string Placeholder => _kind switch
	{
		LineDiscountKind.Percent => "Procent",
		LineDiscountKind.Amount => "Kr. af linjen",
		_ => "Ny pris pr. stk.",
	};

	/// <summary>
	/// In percent mode each value renders a button that applies that discount at once.
	/// </summary>
	private static readonly decimal[] QuickPercents = [5m, 10m, 15m, 20m, 25m, 50m];

	// --- Choice of location ----------------------------------------------------

	private IReadOnlyList<LocationStock> _locations = [];

	/// <summary>
	/// Available is shown with at most three decimals and trailing zeros dropped, e.g. 12.5 gives
	/// "12.5" and 3 gives "3". The default location gets the variant text that marks it.
	/// </summary>
	private string LocationText(LocationStock choice) => choice.Location.IsDefault
		? T.Format("{0} (standard, {1} på lager)", choice.Location.Name, choice.Available.ToString("0.###"))
		: T.Format("{0} ({1} på lager)", choice.Location.Name, choice.Available.ToString("0.###"));

	/// <summary>
	/// The select posts the option value as a string, so it is parsed back to an id and looked up
	/// in the cached list; unparsable or unknown ids are ignored.
	/// </summary>
	private void ChooseLocation(ChangeEventArgs e)
	{
		if (int.TryParse(e.Value?.ToString(), out var id) &&
			_locations.FirstOrDefault(it => it.Location.Id == id) is { } choice)
			Sale.ChooseLocation(Line, choice.Location);
	}

	/// <summary>
	/// Runs once per component instance, so the cached locations are not refreshed during later
	/// renders.
	/// </summary>
	protected override void OnInitialized()
	{
		if (Sale.CanChooseLocation(Line))
			_locations = Sale.LocationsFor(Line);

		// Restores an existing manual discount so the matching kind button is highlighted and the
		// input shows its value.
		if (Line.ManualDiscount is { } discount)
		{
			_kind = discount.Kind;
			_value = discount.Value;
		}
	}

	/// <summary>
	/// Clearing the value stops a number from carrying across kinds, e.g. 20 percent silently
	/// becoming 20 kr.
	/// </summary>
	private void SetKind(LineDiscountKind kind)
	{
		_kind = kind;
		_value = null;
	}

	/// <summary>
	/// Ignores null and negative values, and percentages above 100; amount and net price have no
	/// upper bound here. For example, Percent 150 is ignored while Amount 150 is applied.
	/// </summary>
	private void Apply(decimal? value)
	{
		if (value is not { } number || number < 0 || (_kind == LineDiscountKind.Percent && number > 100))
			return;

		// Stored so the input also shows a value chosen with a quick button.
		_value = number;
		Sale.SetLineDiscount(Line, new LineDiscount(_kind, number));
	}

	// --- Return ----------------------------------------------------------------

	private void ToggleReturn() => Sale.ToggleReturn(Line);

	/// <summary>
	/// Formats with two decimals and group separators using the current culture.
	/// </summary>
	private static string Money(decimal amount) => amount.ToString("N2");

	// --- Layout ----------------------------------------------------------------

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Sequence numbers are fixed per call site, which the render diff relies on; loops reuse a
		// number because the same call site repeats.
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");

		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-dialog");
		// Clicks inside the dialog stop here and do not bubble up to the overlay.
		builder.AddEventStopPropagationAttribute(4, "onclick", true);

		builder.OpenElement(5, "h2");
		builder.AddContent(6, Line.DisplayName);
		builder.CloseElement();
		builder.AddMarkupContent(7, "\n\t\t");

		builder.OpenElement(8, "p");
		builder.AddAttribute(9, "class", "pos-hint");
		// Shows unit price × quantity = gross amount, e.g. 25,00 × 3 = 75,00.
		builder.AddContent(10, T.Format("{0} pr. stk. · {1} stk. = {2}",
			Money(Line.Price.Price), Line.Quantity.ToString("0.###"), Money(Line.GrossAmount)));
		builder.CloseElement();

		if (Line.SalesOrder is { } order)
		{
			builder.OpenElement(11, "p");
			builder.AddAttribute(12, "class", "pos-hint");
			builder.AddContent(13, T.Format("Fra salgsordre {0}: prisen og rabatten kommer fra ordren.", order.OrderNumber));
			builder.CloseElement();
		}

		// Fixed lines get no quantity or discount editing.
		if (!Line.IsFixed)
		{
			// Quantity
			builder.OpenElement(14, "div");
			builder.AddAttribute(15, "class", "pos-line-edit");
			builder.OpenElement(16, "span");
			builder.AddContent(17, T["Antal"]);
			builder.CloseElement();
			builder.AddMarkupContent(18, "\n\t\t\t\t");
			builder.OpenElement(19, "div");
			builder.AddAttribute(20, "class", "pos-qty");

			builder.OpenElement(21, "button");
			builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
			{
				// Steps in whole units, so a fractional quantity such as 2.5 steps down to 1.5.
				Sale.ChangeQuantity(Line, Line.Quantity - 1);
			}));
			// Disabled at 1 or below, so the minus button cannot take a line under 1.
			builder.AddAttribute(23, "disabled", Line.Quantity <= 1);
			builder.AddMarkupContent(24, "−");
			builder.CloseElement();
			builder.AddMarkupContent(25, "\n\t\t\t\t\t");

			builder.OpenElement(26, "span");
			builder.AddContent(27, Line.Quantity.ToString("0.###"));
			builder.CloseElement();
			builder.AddMarkupContent(28, "\n\t\t\t\t\t");

			builder.OpenElement(29, "button");
			builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
			{
				Sale.ChangeQuantity(Line, Line.Quantity + 1);
			}));
			builder.AddContent(31, "+");
			builder.CloseElement();

			builder.CloseElement();
			builder.CloseElement();

			// Discount kind
			builder.OpenElement(32, "h3");
			builder.AddContent(33, T["Rabat på linjen"]);
			builder.CloseElement();
			builder.AddMarkupContent(34, "\n\t\t\t");
			builder.OpenElement(35, "div");
			builder.AddAttribute(36, "class", "pos-cash pos-choice");

			builder.OpenElement(37, "button");
			// An empty class on the other buttons clears the highlight when the kind changes.
			builder.AddAttribute(38, "class", _kind == LineDiscountKind.Percent ? "pos-chosen" : "");
			builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
			{
				SetKind(LineDiscountKind.Percent);
			}));
			builder.AddContent(40, T["Procent"]);
			builder.CloseElement();
			builder.AddMarkupContent(41, "\n\t\t\t\t");

			builder.OpenElement(42, "button");
			builder.AddAttribute(43, "class", _kind == LineDiscountKind.Amount ? "pos-chosen" : "");
			builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
			{
				SetKind(LineDiscountKind.Amount);
			}));
			builder.AddContent(45, T["Kr. i rabat"]);
			builder.CloseElement();

			// A new unit price is offered only when the product allows price changes.
			if (Line.Product.IsPriceChangeAllowed)
			{
				builder.OpenElement(46, "button");
				builder.AddAttribute(47, "class", _kind == LineDiscountKind.NetPrice ? "pos-chosen" : "");
				builder.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
				{
					SetKind(LineDiscountKind.NetPrice);
				}));
				builder.AddContent(49, T["Ny stykpris"]);
				builder.CloseElement();
			}

			builder.CloseElement();

			// Quick percentages
			if (_kind == LineDiscountKind.Percent)
			{
				builder.OpenElement(50, "div");
				builder.AddAttribute(51, "class", "pos-cash");
				foreach (var percent in QuickPercents)
				{
					builder.OpenElement(52, "button");
					builder.AddAttribute(53, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
					{
						// Each iteration captures its own percent, so every button applies its own
						// value.
						Apply(percent);
					}));
					builder.AddContent(54, percent);
					builder.AddContent(55, " %");
					builder.CloseElement();
				}
				builder.CloseElement();
			}

			// Free discount value
			builder.OpenElement(56, "form");
			builder.AddAttribute(57, "class", "pos-line-edit");
			// Enter in the amount input also submits the form, applying the typed value through
			// the same checks.
			builder.AddAttribute(58, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, () =>
			{
				Apply(_value);
			}));
			builder.OpenComponent<AmountInput>(59);
			builder.AddComponentParameter(60, "Placeholder", Placeholder);
			builder.AddComponentParameter(61, "Value", _value);
			builder.AddComponentParameter(62, "ValueChanged",
				EventCallback.Factory.Create<decimal?>(this, (decimal? changed) => { _value = changed; }));
			builder.CloseComponent();
			builder.AddMarkupContent(63, "\n\t\t\t\t");
			builder.OpenElement(64, "button");
			builder.AddAttribute(65, "type", "submit");
			builder.AddAttribute(66, "class", "pos-secondary");
			// Only null and negative values are blocked here; a percentage over 100 enables the
			// button, but Apply then ignores it.
			builder.AddAttribute(67, "disabled", !(_value is { } entered && entered >= 0));
			builder.AddContent(68, T["Giv rabat"]);
			builder.CloseElement();
			builder.CloseElement();

			// Shown for a manual discount or any automatic discount, with the gross amount struck
			// through before the current amount.
			if (Line.ManualDiscount is not null || Line.DiscountAmount != 0)
			{
				builder.OpenElement(69, "div");
				builder.AddAttribute(70, "class", "pos-sum-row pos-total");
				builder.OpenElement(71, "span");
				builder.AddContent(72, T["Linjen nu"]);
				builder.CloseElement();
				builder.OpenElement(73, "span");
				builder.OpenElement(74, "s");
				builder.AddContent(75, Money(Line.GrossAmount));
				builder.CloseElement();
				builder.AddContent(76, " ");
				builder.AddContent(77, Money(Line.Amount));
				builder.CloseElement();
				builder.CloseElement();
			}

			if (Line.ManualDiscount is not null)
			{
				builder.OpenElement(78, "button");
				builder.AddAttribute(79, "class", "pos-link");
				builder.AddAttribute(80, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
				{
					// Passing null removes the manual discount.
					Sale.SetLineDiscount(Line, null);
				}));
				builder.AddContent(81, T["Fjern manuel rabat (automatiske rabatter gælder igen)"]);
				builder.CloseElement();
			}
		}

		// Location
		if (Sale.CanChooseLocation(Line) && _locations.Count > 1)
		{
			// The picker appears only when there is a real choice among more than one cached
			// location. CanChooseLocation is checked again on each render.
			builder.OpenElement(82, "label");
			builder.AddAttribute(83, "class", "pos-line-edit");
			builder.OpenElement(84, "span");
			builder.AddContent(85, T["Lokation"]);
			builder.CloseElement();
			builder.AddMarkupContent(86, "\n\t\t\t\t");
			builder.OpenElement(87, "select");
			builder.AddAttribute(88, "class", "pos-field line-location");
			// A line without a location shows the first cached location as selected; this does not
			// assign it to the line.
			builder.AddAttribute(89, "value", Line.Location?.Id ?? _locations[0].Location.Id);
			builder.AddAttribute(90, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChooseLocation));
			foreach (var choice in _locations)
			{
				builder.OpenElement(91, "option");
				builder.AddAttribute(92, "value", choice.Location.Id);
				builder.AddContent(93, LocationText(choice));
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();
		}

		// Labels and drafts
		if (Line.GiftCard is null &&
			(Labels.Current is not null || Access.Permissions.LabelDrafts || Access.Permissions.StockDrafts))
		{
			// Shown only for lines that are not gift cards, and only when a printer or at least
			// one draft permission is present.
			builder.OpenElement(94, "div");
			builder.AddAttribute(95, "class", "pos-label-actions");
			builder.OpenElement(96, "span");
			builder.AddContent(97, T["Kladder"]);
			builder.CloseElement();

			if (Labels.Current is not null)
			{
				builder.OpenElement(98, "button");
				builder.AddAttribute(99, "class", "pos-secondary");
				builder.AddAttribute(100, "disabled", _printing);
				builder.AddAttribute(101, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, PrintLabelAsync));
				builder.AddContent(102, LabelCount == 1 ? T["Udskriv 1 label"] : T.Format("Udskriv {0} labels", LabelCount));
				builder.CloseElement();
			}

			if (Access.Permissions.LabelDrafts)
			{
				builder.OpenElement(103, "button");
				builder.AddAttribute(104, "class", "pos-secondary");
				// Both draft buttons need the register to be logged in.
				builder.AddAttribute(105, "disabled", !Access.IsLoggedIn);
				builder.AddAttribute(106, "title", Access.IsLoggedIn ? "" : T["Log kassen på Sapera først"]);
				builder.AddAttribute(107, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
				{
					_addToDraft = true;
				}));
				builder.AddContent(108, T["Tilføj til labelkladde"]);
				builder.CloseElement();
			}

			if (Access.Permissions.StockDrafts)
			{
				builder.OpenElement(109, "button");
				builder.AddAttribute(110, "class", "pos-secondary");
				builder.AddAttribute(111, "disabled", !Access.IsLoggedIn);
				builder.AddAttribute(112, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
				{
					_addToStockDraft = true;
				}));
				// A null title leaves out the attribute, while the label draft button above
				// renders an empty title.
				builder.AddAttribute(113, "title", Access.IsLoggedIn ? null : T["Log kassen på Sapera først"]);
				builder.AddContent(114, T["Tilføj til lagerkladde"]);
				builder.CloseElement();
			}

			builder.CloseElement();

			if (_labelMessage is not null)
			{
				builder.OpenElement(115, "p");
				builder.AddAttribute(116, "class", _labelOk ? "pos-hint" : "pos-error");
				builder.AddContent(117, _labelMessage);
				builder.CloseElement();
			}
		}

		// Actions
		builder.OpenElement(118, "div");
		builder.AddAttribute(119, "class", "pos-actions");

		// Fixed lines cannot be switched between sale and return.
		if (!Line.IsFixed)
		{
			builder.OpenElement(120, "button");
			builder.AddAttribute(121, "class", "pos-secondary");
			builder.AddAttribute(122, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleReturn));
			builder.AddContent(123, Line.IsReturn ? T["Sælg i stedet"] : T["Retur"]);
			builder.CloseElement();
		}

		builder.OpenElement(124, "button");
		builder.AddAttribute(125, "class", "pos-secondary pos-danger");
		// The parent does the removing; this dialog only raises the callback.
		builder.AddAttribute(126, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnRemove));
		builder.AddContent(127, T["Fjern linje"]);
		builder.CloseElement();
		builder.AddMarkupContent(128, "\n\t\t\t");

		builder.OpenElement(129, "button");
		builder.AddAttribute(130, "class", "pos-primary");
		builder.AddAttribute(131, "data-hotkey", "Escape");
		builder.AddAttribute(132, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(133, T["Færdig"]);
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		// The draft dialogs render as siblings after the overlay, and their OnClose resets the
		// flag that opened them.
		if (_addToDraft)
		{
			builder.OpenComponent<AddToLabelDraftDialog>(134);
			builder.AddComponentParameter(135, "ProductId", Line.Product.ProductId);
			builder.AddComponentParameter(136, "VariantId", Line.Product.VariantId);
			builder.AddComponentParameter(137, "Name", Line.DisplayName);
			// LabelCount is passed as the starting quantity, so fractional lines start from 1.
			builder.AddComponentParameter(138, "Quantity", LabelCount);
			builder.AddComponentParameter(139, "OnClose", EventCallback.Factory.Create(this, () => { _addToDraft = false; }));
			builder.AddComponentParameter(140, "OnAdded", EventCallback.Factory.Create<string>(this, DraftAdded));
			builder.CloseComponent();
		}

		if (_addToStockDraft)
		{
			builder.OpenComponent<AddToStockDraftDialog>(141);
			builder.AddComponentParameter(142, "ProductId", Line.Product.ProductId);
			builder.AddComponentParameter(143, "VariantId", Line.Product.VariantId);
			builder.AddComponentParameter(144, "Name", Line.DisplayName);
			builder.AddComponentParameter(145, "Count", LabelCount);
			builder.AddComponentParameter(146, "OnClose", EventCallback.Factory.Create(this, () => { _addToStockDraft = false; }));
			builder.AddComponentParameter(147, "OnAdded", EventCallback.Factory.Create<string>(this, DraftAdded));
			builder.CloseComponent();
		}
	}
}
