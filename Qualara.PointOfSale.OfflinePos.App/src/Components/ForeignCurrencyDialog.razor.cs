/*
 * Lets the operator pay part or all of a sale in a foreign currency. On initialization it finds
 * the option's currency, converts the DKK amount due into that currency, and prefills the field by
 * running ConvertAsync on that foreign amount. Each committed edit converts the entered foreign
 * amount back to the default currency and stores the amount, the rounded result and the rate
 * together. PayAsync books a payment only when all of these and the currency are known, then fires
 * OnPaid and OnClose. Offline errors get a fixed message; other failures go through Errors.Report.
 */
using System.Globalization;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Collects the amount received in a payment option's issuing currency, converts it through
/// Sapera's rate service, and books the amount received as DKK. The currency, the foreign amount
/// and the rate are recorded on the payment.
/// </summary>
public class ForeignCurrencyDialog : ComponentBase
{
	/// <summary>The payment option being paid in</summary>
	[Parameter, EditorRequired] public PaymentOption Option { get; set; } = null!;

	/// <summary>Close callback</summary>
	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	/// <summary>Fired once the amount is booked</summary>
	[Parameter] public EventCallback OnPaid { get; set; }

	[Inject] private RegisterAccess Access { get; set; } = null!;

	[Inject] private SaleSession Sale { get; set; } = null!;

	[Inject] private UiErrors Errors { get; set; } = null!;

	[Inject] private Texts T { get; set; } = null!;

	/// <summary>
	/// Used both for display and as the first parse culture, so comma decimals such as "12,50" read
	/// as 12.50.
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	/// <summary>
	/// Set only after initialization succeeds; while it is null the dialog shows either the loading
	/// text or the error.
	/// </summary>
	private string? _currency;
	/// <summary>
	/// The amount due in the foreign currency as computed once at initialization; it is not
	/// recomputed later.
	/// </summary>
	private decimal _due;
	private decimal? _foreign;
	private decimal? _amount;
	private decimal? _rate;
	private string? _error;
	private bool _busy;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-dialog foreign-currency-dialog");
		builder.AddEventStopPropagationAttribute(4, "onclick", true);

		builder.OpenElement(5, "h2");
		builder.AddContent(6, Option.DisplayName);
		builder.CloseElement();

		if (_currency is { } currency)
		{
			builder.OpenElement(7, "p");
			builder.AddContent(8, T.Format("Mangler: {0:N2} kr. = {1:N2} {2}", Sale.AmountDue, _due, currency));
			builder.CloseElement();
			builder.AddMarkupContent(9, "\r\n\t\t\t");

			builder.OpenElement(10, "label");
			builder.AddAttribute(11, "class", "pos-label");
			builder.AddContent(12, T.Format("Beløb i {0}", currency));
			builder.AddMarkupContent(13, "\r\n\t\t\t\t");
			builder.OpenElement(14, "input");
			builder.AddAttribute(15, "class", "pos-field foreign-currency-amount");
			builder.AddAttribute(16, "type", "text");
			builder.AddAttribute(17, "inputmode", "decimal");
			builder.AddAttribute(18, "autocomplete", "off");
			builder.AddAttribute(19, "value", _foreign?.ToString("0.##", Danish));
			// Uses onchange rather than oninput, so a conversion call is made only when the field
			// is committed, not on every keystroke.
			builder.AddAttribute(20, "onchange",
				EventCallback.Factory.Create<ChangeEventArgs>(this, e => ConvertAsync(e.Value?.ToString())));
			builder.AddAttribute(21, "data-scan", "field");
			builder.CloseElement();
			builder.CloseElement();

			if (_amount is { } amount && _rate is { } rate)
			{
				builder.OpenElement(22, "p");
				builder.AddAttribute(23, "class", "pos-muted foreign-currency-converted");
				builder.AddContent(24, T.Format("= {0:N2} kr. (kurs {1})", amount, rate.ToString("0.####", Danish)));
				builder.CloseElement();
			}
		}
		else if (_error == null)
		{
			builder.OpenElement(25, "p");
			builder.AddAttribute(26, "class", "pos-muted");
			builder.AddContent(27, T["Henter kursen fra Sapera …"]);
			builder.CloseElement();
		}

		if (_error != null)
		{
			builder.OpenElement(28, "p");
			builder.AddAttribute(29, "class", "pos-error");
			builder.AddContent(30, _error);
			builder.CloseElement();
		}

		builder.OpenElement(31, "div");
		builder.AddAttribute(32, "class", "pos-actions");

		builder.OpenElement(33, "button");
		builder.AddAttribute(34, "class", "pos-secondary");
		builder.AddAttribute(35, "data-hotkey", "Escape");
		builder.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(37, T["Annullér"]);
		builder.CloseElement();
		builder.AddMarkupContent(38, "\r\n\t\t\t");

		builder.OpenElement(39, "button");
		builder.AddAttribute(40, "class", "pos-primary foreign-currency-pay");
		// A lifted comparison with a null _amount yields false, so the button is also disabled
		// before any successful conversion.
		builder.AddAttribute(41, "disabled", _busy || !(_amount > 0));
		builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, PayAsync));
		builder.AddContent(43, T.Format("Betal {0:N2} kr.", _amount.GetValueOrDefault()));
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	protected override async Task OnInitializedAsync()
	{
		// Without a currency id no service call is made and the dialog offers only cancel.
		if (Option.ForeignCurrencyId is not { } currencyId)
		{
			_error = T["Betalingsmåden har ingen valuta i Sapera."];
			return;
		}
		try
		{
			(_currency, _due) = await Access.Session.CallAsync(async clients =>
			{
				var currencies = await clients.Resolve<ICurrencyApiServiceAsyncClient>()
					.GetCurrenciesAsync(new GetCurrenciesRequest());
				var currency = currencies.UnwrapValues().FirstOrDefault(it => it.Id == currencyId);

				var converted = (await clients.Resolve<ICurrencyConvertApiServiceAsyncClient>()
					.GetMoneyAmountConvertedToForeignCurrencyAsync(new GetMoneyAmountConvertedToForeignCurrencyRequest
					{
						ForeignCurrencyId = currencyId,
						Amount = Math.Max(0, Sale.AmountDue)
					})).UnwrapValue();
				// Throwing here leaves _currency null, and the general catch below reports the
				// error.
				if (converted.ResultCode != ConvertMoneyAmountResultCode.Success)
					throw new MisaviaRefusedException(T.Format("Sapera har ingen kurs for valutaen ({0}).",
						converted.ResultCode));

				// The label falls back from ISO code to display name to "#" plus the id if the
				// currency is missing from the list.
				return (currency?.IsoCode ?? currency?.DisplayName ?? $"#{currencyId}", converted.ConvertedAmount);
			});
			// Prefills the field with the full amount due, written the Danish way that the parse
			// below tries first (an invariant "7.37" would read as 737 there).
			await ConvertAsync(_due.ToString(Danish));
		}
		catch (OfflineException)
		{
			_error = T["Sapera kan ikke nås: betaling i valuta kræver forbindelse."];
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_error = Errors.Report(ex);
		}
	}

	/// <summary>Conversion through Sapera</summary>
	private async Task ConvertAsync(string? text)
	{
		_error = null;
		// && binds tighter than ||, so input is rejected when both parses fail or the parsed value
		// is zero or negative; the invariant parse is only tried when the Danish one fails.
		if (!decimal.TryParse(text, NumberStyles.Number, Danish, out var foreign)
			&& !decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out foreign)
			|| foreign <= 0)
		{
			_foreign = null;
			_amount = null;
			_rate = null;
			return;
		}

		_busy = true;
		try
		{
			// The field that triggers this is rendered only after initialization found a currency
			// id, and initialization calls it only after its own id check.
			var currencyId = Option.ForeignCurrencyId!.Value;
			var converted = await Access.Session.CallAsync(async clients =>
				(await clients.Resolve<ICurrencyConvertApiServiceAsyncClient>()
					.GetMoneyAmountConvertedToDefaultCurrencyAsync(new GetMoneyAmountConvertedToDefaultCurrencyRequest
					{
						ForeignCurrencyId = currencyId,
						Amount = foreign
					})).UnwrapValue());
			if (converted.ResultCode != ConvertMoneyAmountResultCode.Success)
			{
				_error = T.Format("Sapera har ingen kurs for valutaen ({0}).", converted.ResultCode);
				return;
			}
			_foreign = foreign;
			// Rounded to two decimals before display and booking, for example 745.6712 becomes
			// 745.67.
			_amount = Math.Round(converted.ConvertedAmount, 2);
			_rate = converted.ExchangeRate;
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_error = ex is OfflineException ? T["Sapera kan ikke nås: betaling i valuta kræver forbindelse."] : Errors.Report(ex);
		}
		finally
		{
			_busy = false;
		}
	}

	private async Task PayAsync()
	{
		// Returns silently unless a successful conversion and the currency lookup have both
		// completed.
		if (_amount is not { } amount || _foreign is not { } foreign || _rate is not { } rate
			|| _currency is null || Option.ForeignCurrencyId is not { } currencyId)
			return;

		// The booked amount is the DKK figure, while the description and reference keep the
		// foreign amount, currency and rate for later reference.
		Sale.AddPayment(PaymentKind.ForeignCurrency, amount,
			$"{Option.DisplayName} ({foreign.ToString("N2", Danish)} {_currency})", Option.SystemName,
			ForeignCurrencyReference.Format(currencyId, foreign, rate, _currency));
		// OnPaid runs before OnClose, so the payment is handled before the dialog is dismissed.
		await OnPaid.InvokeAsync();
		await OnClose.InvokeAsync();
	}
}
