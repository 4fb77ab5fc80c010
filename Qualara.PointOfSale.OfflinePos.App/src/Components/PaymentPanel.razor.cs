using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.App.Sync;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>The payment dialog: cash by denomination (and exact amount), then the payment
/// options the backoffice configured on this register, and the opt-in receipt printing.
/// <see cref="OnClose"/> returns to editing, keeping the lines.</summary>
public partial class PaymentPanel : ComponentBase
{
	[Inject] private ReceiptPrinter Printer { get; set; } = null!;

	[Inject] private PosDeviceOptions Device { get; set; } = null!;

	[Inject] private VoucherClient Vouchers { get; set; } = null!;

	[Inject] private OnlinePaymentReleaser Releaser { get; set; } = null!;

	[Inject] private RegisterAccess Access { get; set; } = null!;

	[Inject] private SyncService Sync { get; set; } = null!;

	[Inject] private SaleSession Sale { get; set; } = null!;

	[Inject] private UiErrors Errors { get; set; } = null!;

	[Inject] private Texts T { get; set; } = null!;

	/// <summary>The payment methods this register offers (registered POS payment types), each
	/// with the functions it performs.</summary>
	[Parameter, EditorRequired] public IReadOnlyList<PaymentOption> PaymentOptions { get; set; } = [];

	/// <summary>Integrated terminal: card payments go through the payment terminal instead of a
	/// pad button.</summary>
	[Parameter] public EventCallback<(decimal Amount, PaymentOption Option)> OnCardPayment { get; set; }

	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	[Parameter, EditorRequired] public EventCallback<SaleSession.CompletedSale> OnCompleted { get; set; }

	/// <summary>An option's configured system name whose loyalty dialog opens right away. Falls
	/// back to the loyalty program when that option isn't configured.</summary>
	[Parameter] public string? InitialLoyaltyOption { get; set; }

	/// <summary>A gavekort or tilgodebevis number or barcode; the voucher dialog opens with it
	/// right away.</summary>
	[Parameter] public string? InitialVoucherCode { get; set; }

	/// <summary>An option's configured system name to pay with right away.</summary>
	[Parameter] public string? InitialOption { get; set; }

	private static readonly decimal[] Notes = [50m, 100m, 200m, 500m, 1000m];

	/// <summary>The chosen voucher kind with the configured option paying with it.</summary>
	private (VoucherKind Kind, PaymentOption Option)? _voucher;

	/// <summary>
	/// The cashier's own choice on the sale wins; until one is made the printer's setting decides.
	/// </summary>
	private bool PrintReceipt => Sale.PrintReceipt ?? Printer.PrintAfterSale;

	private PaymentOption? _loyalty;

	private PaymentOption? _foreign;

	private PaymentOption? _vipps;

	private string? _error;

	private bool _busy;

	private bool _allOptions;

	/// <summary>
	/// Turning e-mail on prefills the customer's address, or an empty string so the field still
	/// shows; turning it off sets null, which hides the field.
	/// </summary>
	private void ToggleEmail(ChangeEventArgs e)
		=> Sale.EmailInvoiceTo = e.Value is bool on && on ? Sale.Customer?.Email ?? "" : null;

	private void SetEmail(ChangeEventArgs e) => Sale.EmailInvoiceTo = (e.Value?.ToString() ?? "").Trim();

	/// <summary>
	/// Cash is left out of the other options because it has its own note buttons.
	/// </summary>
	private string CashName => PaymentOptions.FirstOrDefault(it => it.Type == Qualara.Accounting.Web.ServiceClients.PaymentOptionType.Cash)?.DisplayName ?? T["Kontant"];

	/// <summary>
	/// Quick-access options show at first; the rest appear once the cashier asks for more options.
	/// </summary>
	private IEnumerable<PaymentOption> OtherOptions => PaymentOptions.Where(it => it.Type != Qualara.Accounting.Web.ServiceClients.PaymentOptionType.Cash && (it.IsQuickAccess || _allOptions));

	private IEnumerable<PaymentOption> HiddenOptions => PaymentOptions.Where(it => it.Type != Qualara.Accounting.Web.ServiceClients.PaymentOptionType.Cash && !it.IsQuickAccess);

	private PaymentOption? RefundCouponOption => PaymentOptions.FirstOrDefault(it => it.Type == Qualara.Accounting.Web.ServiceClients.PaymentOptionType.RefundCoupon);

	/// <summary>
	/// Rounds the amount due to the nearest half unit, halves away from zero. Example: 123.26 / 0.5
	/// = 246.52, rounded to 247, times 0.5 gives 123.50; 123.25 gives 246.5, rounded away to 247,
	/// also 123.50.
	/// </summary>
	private decimal ExactCash => Math.Round(Sale.AmountDue / 0.5m, MidpointRounding.AwayFromZero) * 0.5m;

	protected override void OnInitialized()
	{
		// An initial option that matches is paid at once and the loyalty and voucher start-ups are
		// skipped, so only one dialog opens.
		if (InitialOption is not null && PaymentOptions.FirstOrDefault(it => it.SystemName == InitialOption) is { } paid)
		{
			Pay(paid);
			return;
		}
		if (InitialLoyaltyOption is not null)
			_loyalty = PaymentOptions.FirstOrDefault(it => it.SystemName == InitialLoyaltyOption)
				?? PaymentOptions.FirstOrDefault(it => it.Type == Qualara.Accounting.Web.ServiceClients.PaymentOptionType.LoyaltyPoints);
		if (InitialVoucherCode is not { } code)
			return;
		// A code starting with "?R", in any case, opens the refund coupon dialog; every other code
		// is treated as a gift certificate.
		var kind = code.StartsWith("?R", StringComparison.OrdinalIgnoreCase) ? VoucherKind.RefundCoupon : VoucherKind.GiftCard;
		var type = kind == VoucherKind.GiftCard
			? Qualara.Accounting.Web.ServiceClients.PaymentOptionType.GiftCard
			: Qualara.Accounting.Web.ServiceClients.PaymentOptionType.RefundCoupon;
		// If no option of the matching type is configured, the voucher dialog stays closed and the
		// code is dropped.
		if (PaymentOptions.FirstOrDefault(it => it.Type == type) is { } option)
			_voucher = (kind, option);
	}

	private static bool IsVoucher(PaymentOption option)
		=> option.Type is Qualara.Accounting.Web.ServiceClients.PaymentOptionType.GiftCard or Qualara.Accounting.Web.ServiceClients.PaymentOptionType.RefundCoupon;

	/// <summary>What using a payment option needs: gavekort/tilgodebeviser and the online
	/// marketing programs have to be registered in Sapera, which offline they can't. Credit
	/// invoice needs a customer, and so does a saved card.</summary>
	private CommandAvailability Availability(PaymentOption option) => option.Type switch
	{
		Qualara.Accounting.Web.ServiceClients.PaymentOptionType.CreditCard => Sale.Customer?.Id is not null && !Sale.HasCharges ? CommandAvailability.Available : CommandAvailability.NeedsCustomer,
		Qualara.Accounting.Web.ServiceClients.PaymentOptionType.GiftCard or Qualara.Accounting.Web.ServiceClients.PaymentOptionType.RefundCoupon
			or Qualara.Accounting.Web.ServiceClients.PaymentOptionType.LoyaltyPoints => Sync.IsOnline ? CommandAvailability.Available : CommandAvailability.OnlineOnly,
		Qualara.Accounting.Web.ServiceClients.PaymentOptionType.DebtorAccount => Sale.Customer?.Id is not null ? CommandAvailability.Available : CommandAvailability.NeedsCustomer,
		Qualara.Accounting.Web.ServiceClients.PaymentOptionType.ForeignCurrency => Access.IsOnline ? CommandAvailability.Available : CommandAvailability.OnlineOnly,
		Qualara.Accounting.Web.ServiceClients.PaymentOptionType.VippsEPayment => Sync.IsOnline ? CommandAvailability.Available : CommandAvailability.OnlineOnly,
		_ => option.Type.Availability(),
	};

	private void Pay(PaymentOption option)
	{
		// Stores the blocking reason as the shown error, or clears an earlier error when nothing
		// blocks.
		if ((_error = Sale.PaymentBlockedReason) is not null)
			return;
		switch (option.Type)
		{
			case Qualara.Accounting.Web.ServiceClients.PaymentOptionType.GiftCard:
				_voucher = (VoucherKind.GiftCard, option);
				break;
			case Qualara.Accounting.Web.ServiceClients.PaymentOptionType.RefundCoupon:
				_voucher = (VoucherKind.RefundCoupon, option);
				break;
			case Qualara.Accounting.Web.ServiceClients.PaymentOptionType.LoyaltyPoints:
				_loyalty = option;
				break;
			case Qualara.Accounting.Web.ServiceClients.PaymentOptionType.ForeignCurrency:
				_foreign = option;
				break;
			case Qualara.Accounting.Web.ServiceClients.PaymentOptionType.VippsEPayment:
				// Vipps is refused with an explanation instead of opening its dialog when the sale
				// cannot be paid with it.
				if (Sale.CanPayWithVipps)
					_vipps = option;
				else
					_error = T["Vipps betaler resten af et almindeligt salg: ikke med fakturabetaling, depositum eller udligning, ikke med en kunde der ikke er i Sapera endnu, og ikke når kunden skal have penge tilbage."];
				break;
			default:
				{
					var kind = option.Type switch
					{
						// Saved cards are charged through the terminal; without one this button
						// takes the payment and the cashier charges the card by hand.
						Qualara.Accounting.Web.ServiceClients.PaymentOptionType.CreditCard => PaymentKind.Card,
						Qualara.Accounting.Web.ServiceClients.PaymentOptionType.DebtorAccount => PaymentKind.DebtorAccount,
						Qualara.Accounting.Web.ServiceClients.PaymentOptionType.Cash => PaymentKind.Cash,
						_ => PaymentKind.NotIntegrated,
					};
					// With an integrated terminal the card charge is handed to the parent and no
					// payment is added here; the parent is not awaited.
					if (kind == PaymentKind.Card && OnCardPayment.HasDelegate)
					{
						OnCardPayment.InvokeAsync((Sale.AmountDue, option));
						return;
					}
					// The option pays the whole amount still due; cash pays it rounded, as "Præcist" does.
					Sale.AddPayment(kind, kind == PaymentKind.Cash ? ExactCash : Sale.AmountDue, option.DisplayName, option.SystemName);
					_ = CompleteIfDoneAsync();
					break;
				}
		}
	}

	/// <summary>Cash payments complete the sale like card ones.</summary>
	private void PayCash(decimal amount)
	{
		// Same block check as for the other options, so a blocked sale takes no cash.
		if ((_error = Sale.PaymentBlockedReason) is not null)
			return;
		// The cash name comes from the configured cash option, falling back to the translated
		// word.
		Sale.AddPayment(PaymentKind.Cash, amount, CashName);
		_ = CompleteIfDoneAsync();
	}

	/// <summary>Completes a sale that nothing is left of — on every kind of payment.</summary>
	private async Task CompleteIfDoneAsync()
	{
		// Paying leaves the dialog open unless the sale says it may complete on its own, for
		// example when the cashier still has change to hand out.
		if (Sale.CanCompleteAutomatically)
		{
			// The callers don't await this task, so a failure is shown here instead of being lost.
			try
			{
				await Complete();
			}
			catch (Exception ex)
			{
				_error = Errors.Report(ex);
				StateHasChanged();
			}
		}
	}

	/// <summary>Issues a refund coupon for the change, paying the sale's negative remainder
	/// with it — like a configured gavekort/tilgodebevis, but for exactly the remainder.</summary>
	private async Task IssueCouponAsync(PaymentOption option)
	{
		_error = null;
		// Disables the coupon and remove buttons while the call runs, so a second click cannot
		// issue or release twice.
		_busy = true;
		try
		{
			// The remainder is negative here, so the coupon is issued for its positive value and
			// booked as a negative payment, bringing the amount due back to zero.
			var amount = -Sale.AmountDue;
			// The coupon id is made here and passed both to the issue call and to the payment, so
			// the payment can be tied to the coupon it issued.
			var couponId = Guid.NewGuid();
			var voucher = await Vouchers.IssueCouponAsync(couponId, amount, Sale.SaleId, "Kassesalg (offline-kasse)");
			Sale.AddPayment(PaymentKind.RefundCouponIssued, -amount, $"{option.DisplayName} {voucher.Number}", option.SystemName, voucher.Number.ToString(CultureInfo.InvariantCulture), couponId);
		}
		catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException)
		{
			_error = T["Ingen forbindelse til Sapera — tilgodebeviset kunne ikke udstedes."];
		}
		finally
		{
			_busy = false;
		}
	}

	/// <summary>Gives back a payment already taken; one that was drawn in Sapera needs the
	/// connection to be given back.</summary>
	private async Task RemoveAsync(SalePayment payment)
	{
		_error = null;
		_busy = true;
		try
		{
			// A false result means the payment stayed on the sale; the cashier sees why.
			if (!await Releaser.RemoveAsync(Sale, payment))
				_error = T.Format("{0} er trukket i Sapera og kan kun gives tilbage med forbindelse.", payment.DisplayName);
		}
		finally
		{
			_busy = false;
		}
	}

	private async Task Complete()
	{
		var result = Sale.Complete();
		await OnCompleted.InvokeAsync(result);
	}

	private static string Money(decimal amount) => amount.ToString("N2");
}
