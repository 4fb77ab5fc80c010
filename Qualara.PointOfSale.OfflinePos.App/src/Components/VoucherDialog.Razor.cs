/*
 * Renders a dialog that looks up a gift card or credit voucher by a typed or scanned number, shows
 * its balance and any reason it cannot be used, then withdraws an amount and records it as a
 * payment on the current sale. FindAsync parses the input, asks the voucher client for the voucher
 * and suggests an amount. UseAsync withdraws that amount and, on success, adds the payment and
 * raises OnClose. Both run through RunAsync, which holds the busy flag that disables the buttons
 * and turns connection failures into a message. The render tree reads the private fields these
 * methods set.
 */
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Globalization;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>A voucher or gift card being redeemed.</summary>
public class VoucherDialog : ComponentBase
{
	/// <summary>
	/// Kind picks which vouchers are searched, the dialog title and the payment kind recorded.
	/// </summary>
	[Parameter, EditorRequired] public VoucherKind Kind { get; set; }
	[Parameter, EditorRequired] public PaymentOption Option { get; set; } = default!;
	/// <summary>
	/// Compared with the voucher's issuing unit to decide whether to show the issued-elsewhere
	/// hint.
	/// </summary>
	[Parameter, EditorRequired] public int StoreOu { get; set; }
	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	/// <summary>A scanned code to look up as soon as the dialog opens.</summary>
	[Parameter] public string? InitialCode { get; set; }

	/// <summary>
	/// Markup is built by hand with fixed sequence numbers, which Blazor's diff uses to match
	/// elements between renders, so each number must stay unique and stable even inside the
	/// conditional blocks.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");

		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-dialog");
		// Stops clicks inside the dialog from bubbling up to the overlay element.
		builder.AddEventStopPropagationAttribute(4, "onclick", true);

		builder.OpenElement(5, "h2");
		builder.AddContent(6, Title);
		builder.CloseElement();
		builder.AddMarkupContent(7, "\n\t\t");

		// Look-up form
		builder.OpenElement(8, "form");
		// Submitting the form, for example with Enter in the field, runs the lookup.
		builder.AddAttribute(9, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, FindAsync));

		builder.OpenElement(10, "label");
		builder.AddAttribute(11, "class", "pos-label");
		builder.AddContent(12, T["Nummer (eller scan)"]);
		builder.AddMarkupContent(13, "\n\t\t\t\t");
		builder.OpenElement(14, "input");
		builder.AddAttribute(15, "class", "pos-field");
		builder.AddAttribute(16, "data-scan", "field");
		builder.AddAttribute(17, "placeholder", Kind == VoucherKind.GiftCard ? T["Fx 141082"] : T["Fx 60996"]);
		builder.AddAttribute(18, "autocomplete", "off");
		builder.AddAttribute(19, "autofocus");
		builder.AddAttribute(20, "value", BindConverter.FormatValue(_input));
		// Manual two-way binding: every keystroke writes back to _input, so the Find button's
		// disabled state follows the text as it is typed.
		builder.AddAttribute(21, "oninput", EventCallback.Factory.CreateBinder(this, value => _input = value, _input));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(22, "\n\t\t\t");

		builder.OpenElement(23, "div");
		builder.AddAttribute(24, "class", "pos-actions");
		builder.OpenElement(25, "button");
		builder.AddAttribute(26, "type", "submit");
		builder.AddAttribute(27, "class", "pos-secondary");
		// Find stays disabled while a request runs or while the field is blank.
		builder.AddAttribute(28, "disabled", _busy || string.IsNullOrWhiteSpace(_input));
		builder.AddContent(29, T["Find"]);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		// The voucher found
		if (_voucher is { } voucher)
		{
			builder.OpenElement(30, "div");
			builder.AddAttribute(31, "class", "pos-voucher");

			builder.OpenElement(32, "div");
			builder.AddAttribute(33, "class", "pos-sum-row");
			builder.OpenElement(34, "span");
			builder.AddContent(35, T.Format("{0} nr. {1}", voucher.Description ?? Title, voucher.Number));
			builder.CloseElement();
			builder.OpenElement(36, "span");
			builder.AddContent(37, Money(voucher.Amount));
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(38, "\n\t\t\t\t");

			builder.OpenElement(39, "div");
			builder.AddAttribute(40, "class", "pos-sum-row pos-total");
			builder.OpenElement(41, "span");
			builder.AddContent(42, T["Tilbage"]);
			builder.CloseElement();
			builder.OpenElement(43, "span");
			builder.AddContent(44, Money(voucher.Remaining));
			builder.CloseElement();
			builder.CloseElement();

			// The hint appears only when the issuing unit is known and differs; a unit missing
			// from the catalog gets generic wording.
			if (voucher.IssuedInOu is int issuedIn && issuedIn != StoreOu)
			{
				builder.OpenElement(45, "p");
				builder.AddAttribute(46, "class", "pos-hint");
				builder.AddContent(47, T.Format("Udstedt i {0}.", Catalog.StoreName(issuedIn) ?? T["en anden butik"]));
				builder.CloseElement();
			}
			builder.CloseElement();

			// A voucher with a problem shows only the reason and no amount input.
			string? problem = Problem(voucher);
			if (problem != null)
			{
				builder.OpenElement(48, "p");
				builder.AddAttribute(49, "class", "pos-error");
				builder.AddContent(50, problem);
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(51, "label");
				builder.AddAttribute(52, "class", "pos-label");
				builder.AddContent(53, T["Beløb"]);
				builder.AddMarkupContent(54, "\n\t\t\t\t\t");
				builder.OpenComponent<AmountInput>(55);
				// Single-withdraw vouchers lock the input, because FindAsync has already set the
				// amount to the whole remaining balance.
				builder.AddComponentParameter(56, "Disabled", !voucher.IsMultipleWithdrawsAllowed);
				builder.AddComponentParameter(57, "Value", _amount);
				builder.AddComponentParameter(58, "ValueChanged",
					EventCallback.Factory.Create<decimal?>(this, value => _amount = value));
				builder.CloseComponent();
				builder.CloseElement();

				if (!voucher.IsMultipleWithdrawsAllowed)
				{
					builder.OpenElement(59, "p");
					builder.AddAttribute(60, "class", "pos-hint");
					builder.AddContent(61, T["Kan kun bruges én gang — hele restbeløbet bruges"]);
					// Example: remaining 200 against 150 still owed adds that 50.00 comes back; if
					// remaining is at most the amount due, nothing is added.
					builder.AddContent(62, voucher.Remaining > Sale.AmountDue
						? T.Format(", og {0} kommer retur", Money(voucher.Remaining - Sale.AmountDue))
						: "");
					builder.AddContent(63, ".");
					builder.CloseElement();
				}
			}
		}

		if (_error != null)
		{
			builder.OpenElement(64, "p");
			builder.AddAttribute(65, "class", "pos-error");
			builder.AddContent(66, _error);
			builder.CloseElement();
		}

		// Dialog buttons
		builder.OpenElement(67, "div");
		builder.AddAttribute(68, "class", "pos-actions");

		builder.OpenElement(69, "button");
		builder.AddAttribute(70, "class", "pos-secondary");
		builder.AddAttribute(71, "data-hotkey", "Escape");
		builder.AddAttribute(72, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(73, T["Annullér"]);
		builder.CloseElement();
		builder.AddMarkupContent(74, "\n\t\t\t");

		// !(_amount > 0) is also true when _amount is null, since a lifted comparison with null
		// yields false.
		bool cannotUse = _busy || _voucher == null || Problem(_voucher) != null || !(_amount > 0);
		builder.OpenElement(75, "button");
		builder.AddAttribute(76, "class", "pos-primary");
		builder.AddAttribute(77, "disabled", cannotUse);
		builder.AddAttribute(78, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UseAsync));
		builder.AddContent(79, T.Format("Brug {0}", Money(_amount ?? 0)));
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// GiftCard gets one title and every other kind gets the other.
	/// </summary>
	string Title => Kind == VoucherKind.GiftCard ? T["Gavekort"] : T["Tilgodebevis"];

	protected override async Task OnInitializedAsync()
	{
		// A code scanned before the dialog opened is looked up right away.
		if (InitialCode != null)
		{
			_input = InitialCode;
			await FindAsync();
		}
	}

	string? _input;
	Voucher? _voucher;
	decimal? _amount;
	string? _error;
	bool _busy;

	async Task FindAsync()
	{
		_error = null;
		_voucher = null;

		// A voucher barcode or QR code often carries more than the number.
		string text = (_input ?? "").Trim();
		if (text.StartsWith("?G", StringComparison.OrdinalIgnoreCase)
			|| text.StartsWith("?R", StringComparison.OrdinalIgnoreCase))
		{
			text = text[2..];
		}

		int colon = text.IndexOf(':');
		if (colon > 0) text = text[..colon];

		// Non-numeric input is rejected without any network call; _voucher is already cleared, so
		// the old voucher disappears.
		if (!long.TryParse(text, out long number))
		{
			_error = T["Skriv nummeret eller scan stregkoden"];
			return;
		}

		await RunAsync(async () =>
		{
			_voucher = await Vouchers.FindAsync(Kind, number);

			// Example: a multi-withdraw voucher with 300 left and 120 owed suggests 120; if the
			// sale is overpaid, the Math.Max gives 0, which keeps Use disabled; a single-withdraw
			// voucher with 300 left suggests 300.
			if (_voucher == null)
			{
				_error = T.Format("{0} nr. {1} findes ikke", Title, number);
			}
			else
			{
				// A single-withdraw voucher is spent whole, so that is the only
				// sensible amount to offer; otherwise, the full outstanding
				// balance, capped at what the sale still owes.
				_amount = _voucher.IsMultipleWithdrawsAllowed
					? Math.Min(_voucher.Remaining, Math.Max(0, Sale.AmountDue))
					: _voucher.Remaining;
			}
		});
	}

	async Task UseAsync()
	{
		// Guards against a click arriving without a looked-up voucher or an amount.
		if (_voucher is not { } voucher || _amount is not { } amount)
			return;

		await RunAsync(async () =>
		{
			// The same id goes to the withdrawal and to the sale payment, linking the two records.
			// Each attempt creates a new one.
			Guid id = Guid.NewGuid();

			long referenceNumber = voucher.Number;
			string? referenceText = referenceNumber.ToString(CultureInfo.InvariantCulture);

			(Voucher? stored, string? error) = await Vouchers.WithdrawAsync(Kind, voucher.Number, id, amount, Sale.SaleId);

			// On a refused withdrawal, the returned state is shown when there is one, so the
			// problem text and amount input reflect the voucher as it now stands.
			if (error != null)
			{
				// Show the voucher as it now stands and let the cashier retry.
				_voucher = stored ?? voucher;
				_error = error;
				return;
			}

			// The payment is labelled with the option's display name and the voucher number.
			Sale.AddPayment(Kind == VoucherKind.GiftCard ? PaymentKind.GiftCard : PaymentKind.RefundCoupon,
				amount,
				$"{Option.DisplayName} {voucher.Number}",
				Option.SystemName,
				referenceText,
				id);

			// The dialog closes only after the payment has been added to the sale.
			await OnClose.InvokeAsync();
		});
	}

	/// <summary>
	/// _busy is set before the first await, so any render during the request shows disabled
	/// buttons. Only HttpRequestException and TaskCanceledException become a message; other
	/// exceptions propagate after the finally resets _busy.
	/// </summary>
	async Task RunAsync(Func<Task> action)
	{
		_busy = true;
		try
		{
			await action.Invoke();
		}
		catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException)
		{
			_error = T["Ingen forbindelse til Sapera lige nu — prøv igen, eller brug en anden betaling."];
		}
		finally
		{
			_busy = false;
		}
	}

	/// <summary>Why the voucher cannot be used right now, in words.</summary>
	string? Problem(Voucher? voucher) => voucher switch
	{
		null => null,
		{ IsDiscarded: true } => T["Er spærret og kan ikke bruges."],
		{ Kind: "giftcard", IsSold: false } => T["Gavekortet er ikke solgt endnu."],
		{ IsMultipleWithdrawsAllowed: false, HasWithdraws: true } => T["Er allerede brugt."],
		{ Remaining: <= 0 } => T["Der er intet tilbage."],
		_ => null,
	};

	/// <summary>
	/// Formats with two decimals in the current culture, e.g. 1234.5 becomes "1,234.50" under
	/// en-US.
	/// </summary>
	static string Money(decimal amount) => amount.ToString("N2");

	/// <summary>
	/// Supplies store names for the issued-elsewhere hint.
	/// </summary>
	[Inject] SnapshotCatalog Catalog { get; set; } = default!;
	/// <summary>
	/// The sale session provides AmountDue for the suggested amount and change hint, SaleId for the
	/// withdrawal, and receives the new payment.
	/// </summary>
	[Inject] SaleSession Sale { get; set; } = default!;
	[Inject] VoucherClient Vouchers { get; set; } = default!;
	[Inject] UiErrors Errors { get; set; } = default!;
	[Inject] Texts T { get; set; } = default!;
}
