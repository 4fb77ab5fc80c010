/*
 * Edits the amount to pay on one invoice charge: the field starts at the charge's current amount
 * to pay, AmountError checks it against the remaining amount, and SaveAsync stores it through the
 * sale session before closing.
 */
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class ChargeDialog : ComponentBase {

    [Inject]
    private SaleSession Sale { get; set; } = null!;

    [Inject]
    private UiErrors Errors { get; set; } = null!;

    [Inject]
    private Texts T { get; set; } = null!;

    [Parameter, EditorRequired]
    public required InvoiceCharge Charge { get; set; }

    [Parameter]
    public EventCallback OnClose { get; set; }

    private decimal? _amount;

    /// <summary>
    /// Null or zero asks for an amount; otherwise the sign must match the remaining amount and the
    /// size must not exceed it, e.g. remaining -50 accepts -30 but rejects 30 and -60; with
    /// remaining 0 every nonzero amount fails the sign check.
    /// </summary>
    private string? AmountError => !_amount.HasValue || _amount.Value == 0
        ? T["Angiv et beløb"]
        : Math.Sign(_amount.Value) == Math.Sign(Charge.RemainingAmount)
          && Math.Abs(_amount.Value) <= Math.Abs(Charge.RemainingAmount)
        ? null
        : T.Format("Højst restbeløbet {0}", Charge.RemainingAmount.ToMoney());

    protected override void OnInitialized() => _amount = Charge.AmountToPay;


    private async Task SaveAsync() {
        // Rounding to two decimals happens only here, using the default to-even midpoint rule, so
        // 12.345 is stored as 12.34.
        Sale.ChangeInvoiceAmount(Charge, Math.Round(_amount!.Value, 2));
        await OnClose.InvokeAsync();
    }
}
