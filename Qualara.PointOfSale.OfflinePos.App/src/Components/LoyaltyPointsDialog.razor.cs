using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using System.Globalization;


// =============================================================================
// LoyaltyPointsDialog.razor.cs
//
// Loyalty points as a sales payment.
//   Amount = points redeemed / PointsPerKrone. The balance is read from Sapera, and what the
//   current sale already paid with points is subtracted, so the same points are not spent twice.
// =============================================================================

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class LoyaltyPointsDialog : Microsoft.AspNetCore.Components.ComponentBase
{
	private int? _available;
	private int? _points;
	private string? _error;

	[Inject] private RegisterAccess Access { get; set; } = null!;
	[Inject] private SaleSession Sale { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	/// <summary>The loyalty payment option (Kind = Loyalty).</summary>
	[Parameter, EditorRequired] public PaymentOption Option { get; set; } = null!;
	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }
	[Parameter] public EventCallback OnPaid { get; set; }

	/// <summary>Sapera's exchange rate: points per crown (at least 1).</summary>
	private int Rate => Math.Max(1, this.Sale.Loyalty.PointsPerKrone);

	/// <summary>The sale amount the points cover.</summary>
	private decimal Amount => Math.Round((this._points ?? 0) / (decimal)this.Rate, 2);

	/// <summary>The most points the cashier can redeem: the whole balance, capped at what the sale still owes.</summary>
	private int MaxPoints => Math.Max(0, Math.Min(this._available ?? 0, (int)Math.Floor(Math.Max(0, this.Sale.AmountDue) * this.Rate)));

	/// <summary>
	/// Needs a positive entry no greater than MaxPoints; empty or unparsed input leaves _points
	/// null and disables paying.
	/// </summary>
	private bool CanPay => this._points is > 0 and { } p && p <= this.MaxPoints;

	protected override async Task OnInitializedAsync()
	{
		if (this.Sale.Customer?.Id is not { } customer)
		{
			this._error = this.T["Vælg en kunde fra Sapera først."];
			return;
		}
		try
		{
			// The balance comes only from Sapera; an offline session ends in the OfflineException
			// branch with no balance shown.
			var balance = await this.Access.Session.CallAsync(async clients =>
				(await ((Qualara.Core.Contract.App.IQualaraAppContainer)clients).Resolve<Qualara.Financial.Web.ServiceClients.ILoyaltyPointsApiServiceAsyncClient>()
					.GetLoyaltyPointsAsync(new Qualara.Financial.Web.ServiceClients.GetLoyaltyPointsRequest { CustomerActorId = customer }))
				.UnwrapValue());
			// Earlier loyalty payments on this sale store their points in Reference, so they are
			// taken off the Sapera balance. A reference that does not parse as an integer counts
			// as 0.
			var redeemed = this.Sale.Payments.Where(it => it.Kind == PaymentKind.LoyaltyPoints)
				.Sum(it => int.TryParse(it.Reference, out var p) ? p : 0);
			// Clamped at 0 so redemptions above the balance never show a negative amount. Example:
			// balance 500, already redeemed 200 gives 300.
			this._available = Math.Max(0, balance - redeemed);
			// Starts at the largest allowed amount; null when nothing can be redeemed, which keeps
			// paying disabled.
			this._points = this.MaxPoints > 0 ? this.MaxPoints : null;
		}
		catch (OfflineException)
		{
			this._error = this.T["Sapera kan ikke nås: loyalitetspoint kræver forbindelse."];
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			this._error = this.Errors.Report(ex);
		}
	}

	private async Task PayAsync()
	{
		if (!this.CanPay)
		{
			return;
		}
		// Safe to unwrap because CanPay has just required a value.
		var points = this._points!.Value;
		// The points go in Reference in invariant culture, the format the redeemed sum in
		// OnInitializedAsync parses back.
		this.Sale.AddPayment(PaymentKind.LoyaltyPoints, this.Amount,
			this.T.Format("{0} ({1:N0} point)", this.Option.DisplayName, points), this.Option.SystemName,
			points.ToString(CultureInfo.InvariantCulture));
		// OnPaid runs before OnClose so the caller sees the payment while the dialog is still
		// open.
		await this.OnPaid.InvokeAsync();
		await this.OnClose.InvokeAsync();
	}
}
