/*
 * Turns sale-screen button commands and keyboard function keys into changes on the shared Sale and
 * on the component's dialog and flag fields, which the markup presumably reads to decide what to
 * show. Commands are split by kind: payments, line and discount edits, parking and resuming, and
 * screen actions that mostly just raise a dialog flag. Before changing or discarding a sale,
 * several paths first check the sale's state, connectivity or pending terminal work, and report a
 * refusal through Toast. Function keys are resolved to prefixed keys and routed back into the same
 * command, menu or scan paths that the screen buttons use.
 */
using Qualara.PointOfSale.Kernel.Totals;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.Web.ServiceClients;
using SaleScreenButtonCommandKind = Qualara.PointOfSale.Web.ServiceClients.SaleScreenButtonCommandKind;
using SaleGlobalDiscount = Qualara.PointOfSale.Kernel.Totals.SaleGlobalDiscount;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class PosScreen : ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// Leaves `_paying` true whenever payment handling should stay open; returns early when the
    /// sale is finished or refused, and otherwise falls through to the final check, which opens
    /// payment only for a non-empty sale.
    /// </summary>
    private void RunPayment(ScreenButton button, decimal? value)
    {
        switch (button.Command)
        {
            case SaleScreenButtonCommandKind.LoyaltyPointsPayment:
                // Loyalty points need a customer with a stored Id; without one the cashier is told
                // and nothing changes.
                if (Sale.Customer?.Id is null)
                {
                    Toast(T["Vælg en kunde fra Sapera først — pointene står på kunden"]);
                    return;
                }

                if (Sale.IsEmpty)
                {
                    return;
                }

                // No payment is added here; only the chosen option name, or an empty string when
                // the button has none, is stored, and the payment view is opened.
                _loyaltyOption = button.PaymentOptionSystemName ?? "";
                _paying = true;
                return;

            case SaleScreenButtonCommandKind.CardPayment:
                _paying = true;
                // `_paying` is set before the card flow starts. The amount is the typed value or,
                // when none was typed, the full amount due.
                StartCardPayment(value ?? Sale.AmountDue, "Kort", button.PaymentOptionSystemName);
                return;

            case SaleScreenButtonCommandKind.Pay:
                break;

            case SaleScreenButtonCommandKind.CashPayment:
            case SaleScreenButtonCommandKind.NotIntegratedPayment:
                // Direct buttons only take effect on a non-empty sale; on an empty sale, a direct
                // cash button goes on to the checks below.
                if (button.IsDirect && !Sale.IsEmpty)
                {
                    // The lookup may find nothing, in which case the label falls back to "Kontant"
                    // for cash or the button caption for other payments.
                    PaymentOption direct = _configuration.PaymentOptions.FirstOrDefault(it => it.SystemName == button.PaymentOptionSystemName);
                    if (button.Command == SaleScreenButtonCommandKind.CashPayment)
                    {
                        // With no typed value, cash is rounded to the nearest 0.5 away from zero:
                        // 123.30 / 0.5 = 246.6 → 247 × 0.5 = 123.50, and 123.25 → 246.5 → 247 →
                        // 123.50.
                        Sale.AddPayment(PaymentKind.Cash, value ?? Math.Round(Sale.AmountDue / 0.5M, MidpointRounding.AwayFromZero) * 0.5M,
                            direct?.DisplayName ?? "Kontant", button.PaymentOptionSystemName);
                    }
                    else
                    {
                        Sale.AddPayment(PaymentKind.NotIntegrated, value ?? Sale.AmountDue, direct?.DisplayName ?? button.Caption,
                            button.PaymentOptionSystemName);
                    }

                    // The sale completes at once only when it can complete and either no change is
                    // due or no customer is attached; otherwise the payment view stays open.
                    if (button.AutomaticallyCompleteSale && Sale.CanComplete && (Sale.ChangeToGive == 0M || Sale.Customer is null))
                    {
                        SaleCompleted(Sale.Complete());
                        return;
                    }

                    _paying = true;
                    return;
                }

                // Non-direct not-integrated payments are still added immediately, for the typed
                // value or the whole amount due.
                if (button.Command == SaleScreenButtonCommandKind.NotIntegratedPayment)
                {
                    PaymentOption other = _configuration.PaymentOptions.FirstOrDefault(it => it.SystemName == button.PaymentOptionSystemName);
                    Sale.AddPayment(PaymentKind.NotIntegrated, value ?? Sale.AmountDue, other?.DisplayName ?? button.Caption,
                        button.PaymentOptionSystemName);
                    _paying = true;
                    return;
                }

                // A non-direct cash button adds cash only when an amount was typed; without one it
                // breaks out so that the payment view simply opens.
                if (value.HasValue)
                {
                    Sale.AddPayment(PaymentKind.Cash, value.Value, "Kontant", button.PaymentOptionSystemName);
                    _paying = true;
                    return;
                }

                break;

            case SaleScreenButtonCommandKind.CompleteSale:
                // A sale that cannot complete yet falls through to opening the payment view
                // instead of completing.
                if (!Sale.CanComplete)
                {
                    break;
                }

                SaleCompleted(Sale.Complete());
                return;

            default:
                return;
        }

        // Reached by Pay, by a non-direct cash button without a value, and by CompleteSale when
        // completion is not possible.
        _paying = !Sale.IsEmpty;
    }
    /// <summary>
    /// Line commands do nothing when they need a selected line and `line` is null; only the global
    /// discount, total price and all-lines cost commands work without one.
    /// </summary>
    private void RunLineCommand(ScreenButton button, decimal? value, BasketLine line)
    {
        switch (button.Command)
        {
            case SaleScreenButtonCommandKind.RefundSaleItem:
                if (line is not null)
                {
                    Sale.ToggleReturn(line);
                }

                return;

            case SaleScreenButtonCommandKind.Quantity:
                // Null, zero and negative quantities are ignored.
                if (line is not null && value is > 0)
                {
                    Sale.ChangeQuantity(line, value.Value);
                }

                return;

            case SaleScreenButtonCommandKind.LineDiscount:
                // Discount type 1 is refused for products that do not allow price changes; other
                // types pass this check.
                if (line is not null && button.LineDiscountType == 1 && !line.Product.IsPriceChangeAllowed)
                {
                    Toast(T["Prisen må ikke ændres på dette produkt"]);
                    return;
                }

                if (line is not null && !line.IsReturn)
                {
                    // A missing value or discount type clears the line discount, and return lines
                    // are never given one. The numeric type is cast directly to LineDiscountKind.
                    Sale.SetLineDiscount(line, value is { } amount && button.LineDiscountType is { } type
                        ? new LineDiscount((LineDiscountKind)type, amount)
                        : null);
                }

                return;

            case SaleScreenButtonCommandKind.GlobalDiscountPercent:
                // The percent is truncated by the int cast, so 12.7 becomes 12; no value clears
                // the global discount.
                Sale.SetGlobalDiscount(value is { } global ? new SaleGlobalDiscount { Percent = (int)global } : null);
                return;

            case SaleScreenButtonCommandKind.GlobalDiscountFixed:
                Sale.SetGlobalDiscount(value is { } fixedAmount ? new SaleGlobalDiscount { FixedValue = fixedAmount } : null);
                return;

            case SaleScreenButtonCommandKind.TotalPrice:
                if (value is not { } remaining)
                {
                    break;
                }

                // The fixed discount is the gap between the current total and the typed target: a
                // total of 500 and a target of 450 give FixedValue 50. No value leaves the
                // discount unchanged.
                Sale.SetGlobalDiscount(new SaleGlobalDiscount { FixedValue = Sale.Totals.Total - remaining });
                break;

            case SaleScreenButtonCommandKind.SetCostPriceAsSalesPrice:
                // CostScope 2 limits the change to the selected line, or to nothing when no line
                // is selected; any other scope covers every line in the sale.
                List<BasketLine> scope = button.CostScope == 2 ? line is null ? [] : [line] : Sale.Lines.ToList();
                // A typed value is used as the markup only when the button asks for one; otherwise
                // the configured percent is used, or 0.
                decimal markup = button.AskCostMarkup && value is { } number ? number : button.CostMarkupPercent ?? 0M;
                // Lines for which UseCostPriceAsSalesPrice returns false are collected by product
                // name so that they can be reported together.
                List<string> missing =
                [
                    .. scope.Where(it => !Sale.UseCostPriceAsSalesPrice(it, markup)).Select(it => it.Product.Name)
                ];
                if (missing.Count > 0)
                {
                    Toast(T.Format("Ingen kostpris på: {0}", string.Join(", ", missing)));
                }

                return;
        }
    }

    private async Task DiscardSaleAsync()
    {
        // The confirmation flag is cleared first, so the confirm dialog closes even when one of
        // the checks below refuses the discard.
        _confirmDiscardSale = false;
        // En Vipps-betaling venter på kunden - den skal annulleres først, ellers
        // kan kunden godt betale til et salg, som ikke længere findes.
        if (Sale.Vipps is not null)
        {
            Toast(T["Vipps-betalingen venter på kunden. Annullér den under Betal, før salget kasseres."]);
            return;
        }

        // En kortbetaling venter på terminalens svar - et kasseret salg kan
        // ellers godkendes på terminalen uden at findes i systemet.
        if (Sale.CardPayment is not null)
        {
            Toast(T["En kortbetaling venter på terminalens svar. Afgør den, før salget kasseres."]);
            return;
        }

        // Et godkendt kortbeløb kan kun gives tilbage på terminalen.
        if (Sale.Payments.Any(it => it.IsTerminalApproved))
        {
            Toast(T["Salget har en godkendt kortbetaling. Den kan kun annulleres på terminalen; gennemfør salget eller annullér betalingen dér."]);
            return;
        }

        // Gavekort og tilgodebeviser gives tilbage først - uden forbindelse er det ikke muligt.
        if (!await Releaser.ReleaseAllAsync(Sale))
        {
            // When releasing fails, the sale is kept as it is; it is cleared only after every
            // release has succeeded.
            Toast(T["Gavekort/tilgodebeviser på salget kan kun gives tilbage med forbindelse"]);
            return;
        }

        // Clearing happens only after all the checks above have passed.
        Sale.Clear();
        ShowStartSale();
    }

    private async Task RunParkingAsync(ScreenButton button)
    {
        switch (button.Command)
        {
            case SaleScreenButtonCommandKind.DiscardSale:
                // Et salg med betalinger kasseres først, når det er bekræftet.
                if (Sale.Payments.Count > 0)
                {
                    // Only the confirmation flag is raised here; a sale without payments is
                    // discarded straight away.
                    _confirmDiscardSale = true;
                    break;
                }

                await DiscardSaleAsync();
                break;

            case SaleScreenButtonCommandKind.ParkSale:
                // Park returns the slot it used, or null when parking was refused; on success the
                // screen goes back to the start view.
                int? position = Sale.Park(button.ParkPosition);
                if (position is not null)
                {
                    Toast(T.Format("Salget er parkeret på plads {0}", position.Value));
                    ShowStartSale();
                    break;
                }

                Toast(T["Kan ikke parkere: tom kurv, betaling i gang, eller pladsen er optaget"]);
                break;

            case SaleScreenButtonCommandKind.FetchSale:
                // Fetch returns false when nothing is parked at the position or the basket is not
                // empty.
                if (!Sale.Fetch(button.FetchPosition))
                {
                    Toast(T["Intet parkeret salg at hente, eller kurven er ikke tom"]);
                    break;
                }

                break;

            case SaleScreenButtonCommandKind.ResumeSale:
                OpenResume();
                break;
        }
    }

    /// <summary>
    /// Opens the resume dialog only for an empty sale and only when there is something to resume:
    /// parked sales, or a connection for loading reservations.
    /// </summary>
    private void OpenResume()
    {
        if (!Sale.IsEmpty)
        {
            Toast(T["Afslut eller parkér det igangværende salg først"]);
            return;
        }

        if (Sale.ParkedSales.Count == 0 && !Access.IsOnline)
        {
            Toast(T["Der er ingen parkerede salg"]);
            return;
        }

        // Results and errors from an earlier opening are cleared so that the dialog starts fresh.
        _resumeDialog = true;
        _resumeError = null;
        _reservations = null;
        _unfinished = null;
        _confirmDiscard = null;
        if (Access.IsOnline)
        {
            // Loading runs without being awaited, so the dialog opens at once while reservations
            // load.
            _ = LoadReservationsAsync();
        }
    }

    /// <summary>
    /// Most commands only set a field that opens a dialog or view; the rest await an async helper
    /// or menu action before returning.
    /// </summary>
    private async Task RunScreenCommandAsync(ScreenButton button, decimal? value, BasketLine line)
    {
        switch (button.Command)
        {
            case SaleScreenButtonCommandKind.ShowStartSaleScreen:
                _startSale = true;
                break;

            case SaleScreenButtonCommandKind.PlanAcquisition:
                _acquisitionDialog = true;
                break;

            case SaleScreenButtonCommandKind.CreateOrPrintSaleItemExchangeLabels:
                await MakeExchangeLabelsAsync(line);
                break;

            case SaleScreenButtonCommandKind.CreateOrPrintSaleExchangeLabels:
                await MakeExchangeLabelsAsync(null);
                break;

            case SaleScreenButtonCommandKind.ProfitSummary:
                _profitDialog = true;
                break;

            case SaleScreenButtonCommandKind.ShowBudgetOverview:
                // The budget overview opens only online; offline the flag is set to false.
                _budgetOpen = Access.IsOnline;
                break;

            case SaleScreenButtonCommandKind.RefundSale:
                await MenuAsync(SaleMenuItem.ReturnSale);
                break;

            case SaleScreenButtonCommandKind.ReprintLatestCardReceipt:
                await MenuAsync(SaleMenuItem.LatestCardReceipt);
                break;

            case SaleScreenButtonCommandKind.AddSalesOrderToSale:
                _salesOrderDialog = true;
                break;

            case SaleScreenButtonCommandKind.ConvertToInvoice:
                _convertKind = "invoice";
                break;

            case SaleScreenButtonCommandKind.ReserveSale:
                await ReserveAsync();
                break;

            case SaleScreenButtonCommandKind.RegisterDeposit:
                await MenuAsync(SaleMenuItem.Deposit);
                break;

            case SaleScreenButtonCommandKind.LendOutSale:
                await LendOutAsync();
                break;

            case SaleScreenButtonCommandKind.MoveSaleToComposition:
                await MoveToProductionAsync();
                break;

            case SaleScreenButtonCommandKind.ConvertToSalesOrder:
                _convertKind = "salesorder";
                break;

            case SaleScreenButtonCommandKind.OpenCashDrawer:
                // A returned reason is shown as the message; null is treated as success, and the
                // opened-drawer text is shown.
                string reason = await Printer.OpenDrawerAsync();
                Toast(reason ?? T["Kasseskuffen er åbnet"]);
                break;

            case SaleScreenButtonCommandKind.OutgoingExpense:
                _payout = (true, value);
                break;

            case SaleScreenButtonCommandKind.GenerateXReport:
                _receipt = Reports.XReport();
                break;

            case SaleScreenButtonCommandKind.PrintLatestSale:
                if (Receipts.LatestReceipt() is { } latest)
                {
                    _receipt = latest;
                    break;
                }

                Toast(T["Der er ingen afsluttede salg på denne kasse endnu"]);
                break;

            case SaleScreenButtonCommandKind.SelectCustomer:
                // The second element is null for plain selection, 1 for the person command and 2
                // for the organization command.
                _customerDialog = (true, null);
                break;

            case SaleScreenButtonCommandKind.CreatePersonCustomer:
                _customerDialog = (true, 1);
                break;

            case SaleScreenButtonCommandKind.CreateOrganizationCustomer:
                _customerDialog = (true, 2);
                break;

            case SaleScreenButtonCommandKind.ShowProductDashboardTab:
                // An unknown tab system name is ignored silently.
                ProductTab tab = _configuration.Tabs.FirstOrDefault(it => it.SystemName == button.ProductDashboardTabSystemName);
                if (tab is not null)
                {
                    ShowTab(tab);
                }

                break;
        }
    }

    /// <summary>
    /// Selects one toolbar's buttons by number and sorts them by their Order value.
    /// </summary>
    private IReadOnlyList<ToolbarButton> Toolbar(int toolbar) => [.. _configuration.Toolbars.Where(it => it.Toolbar == toolbar).OrderBy(it => it.Order)];

    /// <summary>
    /// The caption falls back in turn: the button's own caption, then the display name of its
    /// payment option, then the translated menu caption for its command, and finally "Funktion"
    /// with the command number.
    /// </summary>
    private string ToolbarCaption(ToolbarButton item)
    {
        if (!string.IsNullOrWhiteSpace(item.Button.Caption))
        {
            return item.Button.Caption;
        }

        if (item.Button.PaymentOptionSystemName is { } method &&
            _configuration.PaymentOptions.FirstOrDefault(it => it.SystemName == method) is { } option)
        {
            return option.DisplayName;
        }

        // The command is cast to the service-client enum that Menu.Find takes.
        return Menu.Find((Qualara.PointOfSale.Web.ServiceClients.SaleScreenButtonCommandKind)item.Button.Command, _proposal)?.Caption is { } caption
            ? T[caption]
            : $"Funktion {(int)item.Button.Command}";
    }

    // Funktionstasterne peger på det, knapperne i menuen gør — en returnering, opsamling eller
    // parkering findes kun ét sted.
    private IReadOnlyList<FunctionKeyAction> FunctionKeyActions() =>
    [
        .. Menu.All(_proposal)
            .Where(it => it.IsReady)
            .Select(it => new FunctionKeyAction(it.Item is SaleMenuItem.Command
                    ? $"cmd:{(int?)it.Command}"
                    : $"menu:{it.Item}", it.Caption))
            .Concat(_configuration.PaymentOptions.Select(it => new FunctionKeyAction($"pay:{it.SystemName}", T.Format("Betal: {0}", it.DisplayName))))
            .DistinctBy(it => it.Key),
    ];

    /// <summary>
    /// En funktionstast har samme rolle som knappen med samme betydning på skærmen, og følger derfor de
    /// samme låse.
    /// </summary>
    [JSInvokable]
    public Task OnFunctionKey(string key) => InvokeAsync(async () =>
    {
        // Unknown keys and keys pressed outside the sale page are ignored, though the component is
        // still re-rendered at the end only when the method gets past this check.
        FunctionKeyAction action = FunctionKeys.Get(key);
        if (action is null || _page != PosPage.Sale)
        {
            return; // låst - samme regel som skærmens knapper
        }

        // Key "cmd:12" gives kind "cmd" and rest "12". A key without a colon gives an empty kind
        // and rest as the whole key, so no case matches. Only the first colon splits: "pay:a:b"
        // gives rest "a:b".
        string kind = action.Key is { } split && split.Split(':', 2) is [{ } prefix, { } value] ? prefix : "", rest = action.Key[(action.Key.IndexOf(':') + 1)..];
        switch (kind)
        {
            case "cmd" when int.TryParse(rest, out int number):
                // A throwaway 1×1 button at row 0, column 0 carries the command number and label
                // into the normal command path, with no typed value.
                await RunCommandAsync((new ScreenButton { Row = 0, Column = 0, RowSpan = 1, ColumnSpan = 1, Caption = action.Label, Command = (SaleScreenButtonCommandKind)number }, null));
                break;

            // The rest must be a SaleMenuItem name; an unparsable name does nothing.
            case "menu" when Enum.TryParse(rest, out SaleMenuItem item):
                await MenuAsync(item);
                break;

            case "pay":
                // The payment option's system name is passed with the "?B" prefix to the scan
                // handler.
                HandleScanCommand("?B" + rest); // betaling er scanningen af den tilhørende stregkode
                break;
        }

        // Called explicitly because the calls above change component state from a JS-invoked path.
        StateHasChanged();
    });
}
