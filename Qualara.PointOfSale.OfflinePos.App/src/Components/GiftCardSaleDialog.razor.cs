/*
 * Renders a modal for selling one gift card of a given type and registers the card with the
 * voucher service before adding it to the open sale. The amount starts at the type's fixed amount,
 * if it has one, and the card mode starts from the catalog's gift-card settings. The cashier then
 * adjusts the amount and mode and presses the primary button. SellAsync validates the input, calls
 * VoucherClient and only on success adds the card to SaleSession and invokes OnClose. Errors stay
 * inside the dialog and are shown in place.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Picks the amount (plus quick buttons) and whether the card is new or pre-printed, then sells it.</summary>
public class GiftCardSaleDialog : ComponentBase
{
	/// <summary>
	/// Offered as shortcut buttons only when the gift card type has no fixed amount.
	/// </summary>
	private static readonly decimal[] QuickAmounts = { 100, 200, 250, 300, 500, 1000 };

	private decimal? _amount;
	private bool _preprinted;
	private string? _number;
	private string? _error;
	private bool _busy;

	[Parameter, EditorRequired] public CatalogProduct Product { get; set; } = null!;
	[Parameter, EditorRequired] public GiftCardType Type { get; set; } = null!;
	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	[Inject] private SnapshotCatalog Catalog { get; set; } = null!;
	[Inject] private SaleSession Sale { get; set; } = null!;
	[Inject] private VoucherClient Vouchers { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	/// <summary>
	/// Sequence numbers are fixed per source position so Blazor can diff renders, and the loop
	/// below reuses 19–21 for each button. New elements need new, unused numbers.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-dialog");
		// Keeps clicks inside the dialog from bubbling to handlers on the overlay.
		builder.AddEventStopPropagationAttribute(4, "onclick", true);
		builder.OpenElement(5, "h2");
		builder.AddContent(6, T.Format("Sælg {0}", new object[] { Type.DisplayName.ToLowerInvariant() }));
		builder.CloseElement();
		builder.AddMarkupContent(7, "\n\n\t\t");

		builder.OpenElement(8, "label");
		builder.AddAttribute(9, "class", "pos-label");
		builder.AddContent(10, T["Beløb"]);
		builder.AddMarkupContent(11, "\n\t\t\t");
		builder.OpenComponent<AmountInput>(12);
		// A fixed-amount type locks the input to the value OnInitialized copied from Type.Amount.
		builder.AddComponentParameter(13, "Disabled", Type.Amount.HasValue);
		builder.AddComponentParameter(14, "AutoFocus", true);
		builder.AddComponentParameter(15, "Value", _amount);
		builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => { _amount = value; }));
		builder.CloseComponent();
		builder.CloseElement();

		if (!Type.Amount.HasValue)
		{
			builder.OpenElement(17, "div");
			builder.AddAttribute(18, "class", "pos-cash");
			foreach (decimal amount in QuickAmounts)
			{
				builder.OpenElement(19, "button");
				// Each loop iteration has its own amount variable, so each button sets its own
				// value.
				builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _amount = amount; }));
				builder.AddContent(21, amount.ToString("N0"));
				builder.CloseElement();
			}
			builder.CloseElement();
		}

		builder.OpenElement(22, "div");
		builder.AddAttribute(23, "class", "pos-cash pos-choice");
		builder.OpenElement(24, "button");
		builder.AddAttribute(25, "class", _preprinted ? "" : "pos-chosen");
		// Switching mode keeps any typed _number, so it reappears if the cashier switches back to
		// pre-printed.
		builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _preprinted = false; }));
		builder.AddContent(27, T["Nyt gavekort"]);
		builder.CloseElement();
		builder.AddMarkupContent(28, "\n\t\t\t");
		builder.OpenElement(29, "button");
		builder.AddAttribute(30, "class", _preprinted ? "pos-chosen" : "");
		builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _preprinted = true; }));
		builder.AddContent(32, T["Forudtrykt kort"]);
		builder.CloseElement();
		builder.CloseElement();

		if (_preprinted)
		{
			builder.OpenElement(33, "label");
			builder.AddAttribute(34, "class", "pos-label");
			builder.AddContent(35, T["Kortets nummer (eller scan)"]);
			builder.AddMarkupContent(36, "\n\t\t\t\t");
			builder.OpenElement(37, "input");
			builder.AddAttribute(38, "class", "pos-field");
			builder.AddAttribute(39, "data-scan", "field");
			builder.AddAttribute(40, "placeholder", T["Fx 141084"]);
			builder.AddAttribute(41, "autocomplete", "off");
			builder.AddAttribute(42, "value", BindConverter.FormatValue(_number));
			builder.AddAttribute(43, "onchange", EventCallback.Factory.CreateBinder(this, value => { _number = value; }, _number));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();
			builder.CloseElement();
		}
		else
		{
			builder.OpenElement(44, "p");
			builder.AddAttribute(45, "class", "pos-hint");
			builder.AddContent(46, T["Sapera giver kortet et nummer; det udskrives på en slip med stregkode efter kvitteringen."]);
			builder.CloseElement();
		}

		if (_error != null)
		{
			builder.OpenElement(47, "p");
			builder.AddAttribute(48, "class", "pos-error");
			builder.AddContent(49, _error);
			builder.CloseElement();
		}

		builder.OpenElement(50, "div");
		builder.AddAttribute(51, "class", "pos-actions");
		builder.OpenElement(52, "button");
		builder.AddAttribute(53, "class", "pos-secondary");
		builder.AddAttribute(54, "data-hotkey", "Escape");
		builder.AddAttribute(55, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(56, T["Annullér"]);
		builder.CloseElement();
		builder.AddMarkupContent(57, "\n\t\t\t");
		builder.OpenElement(58, "button");
		builder.AddAttribute(59, "class", "pos-primary");
		// A null _amount makes the comparison false, so both a missing and a non-positive amount
		// disable the button. Pre-printed mode also needs a non-blank number.
		builder.AddAttribute(60, "disabled", _busy || !(_amount > 0) || (_preprinted && string.IsNullOrWhiteSpace(_number)));
		builder.AddAttribute(61, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SellAsync));
		// With no amount the label shows 0.00, formatted with N2 in the current culture.
		builder.AddContent(62, T.Format("Tilføj {0}", new object[] { Money(_amount.GetValueOrDefault()) }));
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}

	protected override void OnInitialized()
	{
		_amount = Type.Amount;

		// When "create new gift card on sale" is off, the default is to print an existing pre-printed card.
		_preprinted = !(Catalog.LoadSettings("GiftCardCategory").GetValueOrDefault("CreateNewGiftCardOnSale")?.BoolValue ?? true);
	}

	private async Task SellAsync()
	{
		// The button is already disabled without an amount; this guards a click that arrives
		// anyway.
		if (_amount is null) return;

		long? uid = null;
		if (_preprinted)
		{
			// Accept a card number, or a scan ("…?G141084" / "…?G1686884:526"); take the number itself.
			string raw = (_number ?? "").Trim();
			// Example: "?G1686884:526" becomes "1686884:526" here, then "1686884" at the colon,
			// which parses to 1686884.
			if (raw.StartsWith("?G", StringComparison.OrdinalIgnoreCase)) raw = raw[2..];
			int colon = raw.IndexOf(':');
			// A colon at index 0 is left in place, so the parse below fails and the cashier sees
			// the error text.
			if (colon > 0) raw = raw[..colon];
			// A parse failure returns before _busy is set, so the dialog stays usable for another
			// try.
			if (!long.TryParse(raw, out long number)) { _error = T["Skriv kortets nummer eller scan det"]; return; }
			uid = number;
		}

		_busy = true;
		_error = null;
		try
		{
			// Read before the await, so the value sent and the value added to the sale are the
			// same even if the input changes meanwhile.
			decimal amount = _amount.Value;
			// The same Guid goes to the service and into the GiftCardSale line, tying the two
			// together. Each attempt creates a new one.
			Guid clientGuid = Guid.NewGuid();
			var (voucher, error) = await Vouchers.SellGiftCardAsync(clientGuid, Type, amount, Sale.SaleId, uid);
			// A null voucher without an error message still counts as a rejection and shows the
			// fallback text.
			if (error is not null || voucher is null)
			{
				_error = error ?? T["Afvist"];
				return;
			}
			// The card is added to the sale only after the service has returned a voucher number.
			Sale.AddGiftCard(Product, new GiftCardSale(clientGuid, voucher.Number, Type.DisplayName), amount);
			await OnClose.InvokeAsync();
		}
		catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException)
		{
			_error = T["Ingen forbindelse til Sapera lige nu — gavekortet kan ikke registreres."];
		}
		finally
		{
			_busy = false;
		}
	}

	private static string Money(decimal amount) => amount.ToString("N2");
}
