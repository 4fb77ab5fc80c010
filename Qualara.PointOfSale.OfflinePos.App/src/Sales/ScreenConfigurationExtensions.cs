using System.Linq;
using PaymentOptionType = Qualara.Accounting.Web.ServiceClients.PaymentOptionType;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using SaleScreenButtonCommandKind = Qualara.PointOfSale.Web.ServiceClients.SaleScreenButtonCommandKind;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// Derives the payment menus from a screen configuration, splitting payment options by whether a
/// button or toolbar already carries them.
/// </summary>
public static class ScreenConfigurationExtensions
{
    /// <summary>
    /// Menu options are the menu-access payments not already on a button or toolbar, so no option
    /// appears twice; sorted by Order.
    /// </summary>
    public static IReadOnlyList<PaymentOption> PayMenu(this ScreenConfiguration configuration)
    {
        var onButtons = PaymentOptionsOnButtons(configuration);

        return configuration.PaymentOptions
            .Where(it => it.IsMenuAccess && !onButtons.Contains(it.SystemName))
            .OrderBy(it => it.Order)
            .ToList();
    }

    /// <summary>
    /// The inverse of PayMenu: only options that some button or toolbar names, whatever their
    /// menu-access flag, sorted by Order.
    /// </summary>
    public static IReadOnlyList<PaymentOption> PhonePayMenu(this ScreenConfiguration configuration)
    {
        var onButtons = PaymentOptionsOnButtons(configuration);

        return configuration.PaymentOptions
            .Where(it => onButtons.Contains(it.SystemName))
            .OrderBy(it => it.Order)
            .ToList();
    }

    /// <summary>
    /// Names are matched case-insensitively, so "Cash" on a button hides a "cash" option; buttons
    /// without a payment option name are dropped by OfType.
    /// </summary>
    private static HashSet<string> PaymentOptionsOnButtons(this ScreenConfiguration configuration) =>
        configuration.Buttons.Select(it => it.PaymentOptionSystemName).Concat(configuration.Toolbars.Select(it => it.Button.PaymentOptionSystemName))
            .OfType<string>()
            .ToHashSet(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Proposes the touch layout for a terminal: the sale, customer and discount buttons, the card and
    /// "Kontant" payment buttons and, on the third payment button, the first quick-access cash payment
    /// (from <see cref="ScreenConfiguration.PaymentOptions">the instance catalog</see>); without one, that button
    /// transfers to an invoice. The other payment methods live on the "Andre betalinger" menu. Everything
    /// apart from the buttons and the numeric keyboard keeps whatever was configured before.
    /// </summary>
    public static ScreenConfiguration WithProposedLayout(this ScreenConfiguration store)
    {
        // The proposed layout seats one cash payment option. Which one belongs is a decision the instance
        // cannot make for every single terminal, but the first quick-access cash payment option is a safe
        // proposal that the terminal can (and often must) reconfigure on the button afterwards.
        var quickCash = store.PaymentOptions
            .Where(it => it.Type is PaymentOptionType.Cash && it.IsQuickAccess)
            .OrderBy(it => it.Order)
            .FirstOrDefault();

        // Rows 0-4, columns 0-1 hold sale commands, columns 5-6 discounts, and column 7 onward
        // payments spanning three columns; "Afslut salg" spans columns 5-9 on row 4.
        List<ScreenButton> buttons =
        [
            Button(0, 0, 1, Texts.L("Ny ekspedition"), SaleScreenButtonCommandKind.ShowStartSaleScreen, "sale"),
            Button(0, 1, 1, Texts.L("Fortryd salg"), SaleScreenButtonCommandKind.DiscardSale, "danger"),
            Button(1, 0, 1, Texts.L("Parkér"), SaleScreenButtonCommandKind.ParkSale, "sale"),
            Button(1, 1, 1, Texts.L("Hent"), SaleScreenButtonCommandKind.FetchSale, "sale"),
            Button(2, 0, 1, Texts.L("Retur"), SaleScreenButtonCommandKind.RefundSaleItem, "sale"),
            Button(2, 1, 1, Texts.L("Antal"), SaleScreenButtonCommandKind.Quantity, "sale"),
            Button(3, 0, 2, Texts.L("Kunde"), SaleScreenButtonCommandKind.SelectCustomer, "customer"),
            Button(4, 0, 1, Texts.L("Kasseskuffe"), SaleScreenButtonCommandKind.OpenCashDrawer, "sale"),
            Button(4, 1, 1, Texts.L("Udbetaling"), SaleScreenButtonCommandKind.OutgoingExpense, "sale"),

            Button(0, 5, 1, Texts.L("Linjerabat %"), SaleScreenButtonCommandKind.LineDiscount, "discount")
                with { LineDiscountType = 2 },
            Button(0, 6, 1, Texts.L("Linjerabat kr."), SaleScreenButtonCommandKind.LineDiscount, "discount")
                with { LineDiscountType = 3 },
            Button(1, 5, 1, Texts.L("Nettopris"), SaleScreenButtonCommandKind.LineDiscount, "discount")
                with { LineDiscountType = 1 },
            Button(1, 6, 1, Texts.L("Totalpris"), SaleScreenButtonCommandKind.TotalPrice, "discount"),
            Button(2, 5, 1, Texts.L("Totalrabat %"), SaleScreenButtonCommandKind.GlobalDiscountPercent, "discount"),
            Button(2, 6, 1, Texts.L("Totalrabat kr."), SaleScreenButtonCommandKind.GlobalDiscountFixed, "discount"),
            Button(3, 5, 1, Texts.L("X-rapport"), SaleScreenButtonCommandKind.GenerateXReport, "sale"),
            Button(3, 6, 1, Texts.L("Opret kunde"), SaleScreenButtonCommandKind.CreatePersonCustomer, "customer"),

            Button(0, 7, 3, Texts.L("Kort"), SaleScreenButtonCommandKind.CardPayment, "pay"),
            Button(1, 7, 3, Texts.L("Kontant"), SaleScreenButtonCommandKind.CashPayment, "pay")
                with { PaymentOptionSystemName = "cash" },
            quickCash is not null
                ? Button(2, 7, 3, quickCash.DisplayName, SaleScreenButtonCommandKind.CashPayment, "pay")
                    with { PaymentOptionSystemName = quickCash.SystemName }
                : Button(2, 7, 3, Texts.L("Overfør til faktura"), SaleScreenButtonCommandKind.ConvertToInvoice, "pay"),
            Button(3, 7, 3, Texts.L("Andre betalinger"), SaleScreenButtonCommandKind.Pay, "pay-secondary"),
            Button(4, 5, 5, Texts.L("Afslut salg"), SaleScreenButtonCommandKind.CompleteSale, "complete"),
        ];

        // Replaces the whole button list, so any buttons configured before are discarded rather
        // than merged.
        return store with { Buttons = buttons, ShowNumericKeyboard = true };
    }

    /// <summary>
    /// Every proposed button is one row high; only the column span varies.
    /// </summary>
    private static ScreenButton Button(int row, int column, int columnSpan, string caption,
        SaleScreenButtonCommandKind command, string category) => new()
    {
        Row = row,
        Column = column,
        RowSpan = 1,
        ColumnSpan = columnSpan,
        Caption = caption,
        Command = command,
        Category = category,
    };
}
