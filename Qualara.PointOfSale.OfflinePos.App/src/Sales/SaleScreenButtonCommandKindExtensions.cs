/*
 * Sorts sale-screen button commands into payment commands and availability classes, using three
 * static sets of command kinds. The one-argument Availability checks the sets in a fixed order
 * (Available, then WhenOnline, then OnlineOnly) and returns the first match, falling back to
 * NotYet for any command in none of them. The overload taking isOnline reuses that result and only
 * changes WhenOnline, which becomes WhenOffline when the connection is down. IsPayment stands
 * apart from the sets, so a command can be both a payment and, for example, Available.
 */
using SaleScreenButtonCommandKind = Qualara.PointOfSale.Web.ServiceClients.SaleScreenButtonCommandKind;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// Classifies a sale-screen button command: whether it is a payment command and when it is available.
/// </summary>
public static class SaleScreenButtonCommandKindExtensions
{
    /// <summary>The commands that take a payment.</summary>
    public static bool IsPayment(this SaleScreenButtonCommandKind command)
        => command is SaleScreenButtonCommandKind.Pay or SaleScreenButtonCommandKind.CashPayment
            or SaleScreenButtonCommandKind.CardPayment or SaleScreenButtonCommandKind.NotIntegratedPayment
            or SaleScreenButtonCommandKind.LoyaltyPointsPayment or SaleScreenButtonCommandKind.CompleteSale;

    /// <summary>
    /// Checked first by Availability, so a command listed here reports Available even if it is also
    /// added to WhenOnline or OnlineOnly. The payment commands that IsPayment accepts, such as Pay
    /// and CashPayment, are all in this set, so each payment command reports Available regardless
    /// of the connection.
    /// </summary>
    private static readonly HashSet<SaleScreenButtonCommandKind> Available = new()
    {
        SaleScreenButtonCommandKind.ShowStartSaleScreen, SaleScreenButtonCommandKind.RefundSaleItem, SaleScreenButtonCommandKind.Quantity,
        SaleScreenButtonCommandKind.DiscardSale, SaleScreenButtonCommandKind.ParkSale, SaleScreenButtonCommandKind.FetchSale,
        SaleScreenButtonCommandKind.ResumeSale, SaleScreenButtonCommandKind.OpenCashDrawer, SaleScreenButtonCommandKind.Pay,
        SaleScreenButtonCommandKind.CashPayment, SaleScreenButtonCommandKind.CardPayment, SaleScreenButtonCommandKind.NotIntegratedPayment,
        SaleScreenButtonCommandKind.LoyaltyPointsPayment, SaleScreenButtonCommandKind.CompleteSale, SaleScreenButtonCommandKind.OutgoingExpense,
        SaleScreenButtonCommandKind.TotalPrice, SaleScreenButtonCommandKind.LineDiscount, SaleScreenButtonCommandKind.GlobalDiscountFixed,
        SaleScreenButtonCommandKind.GlobalDiscountPercent, SaleScreenButtonCommandKind.SetCostPriceAsSalesPrice, SaleScreenButtonCommandKind.SelectCustomer,
        SaleScreenButtonCommandKind.CreatePersonCustomer, SaleScreenButtonCommandKind.CreateOrganizationCustomer, SaleScreenButtonCommandKind.ProfitSummary,
        SaleScreenButtonCommandKind.RefundSale, SaleScreenButtonCommandKind.RegisterDeposit, SaleScreenButtonCommandKind.ConvertToInvoice,
        SaleScreenButtonCommandKind.ConvertToSalesOrder, SaleScreenButtonCommandKind.PlanAcquisition, SaleScreenButtonCommandKind.MoveSaleToComposition,
        SaleScreenButtonCommandKind.GenerateXReport, SaleScreenButtonCommandKind.PrintLatestSale, SaleScreenButtonCommandKind.ReprintLatestCardReceipt,
        SaleScreenButtonCommandKind.ShowProductDashboardTab,
    };

    /// <summary>
    /// Checked last before the NotYet fallback, so a command listed here and in Available or
    /// WhenOnline reports that earlier class instead of OnlineOnly.
    /// </summary>
    private static readonly HashSet<SaleScreenButtonCommandKind> OnlineOnly = new()
    {

    };

    /// <summary>The availability class of a command: available, when online, online only, or not yet.</summary>
    public static CommandAvailability Availability(this SaleScreenButtonCommandKind command)
        => Available.Contains(command) ? CommandAvailability.Available
        : WhenOnline.Contains(command) ? CommandAvailability.WhenOnline
        : OnlineOnly.Contains(command) ? CommandAvailability.OnlineOnly
        : CommandAvailability.NotYet;

    /// <summary>WhenOnline commands follow the connection — WhenOffline once we're offline; otherwise the plain class
    /// availability.</summary>
    public static CommandAvailability Availability(this SaleScreenButtonCommandKind command, bool isOnline) =>
        command.Availability() switch { CommandAvailability.WhenOnline => isOnline ? CommandAvailability.WhenOnline : CommandAvailability.WhenOffline, var availability => availability };

    /// <summary>
    /// Commands here report WhenOnline from the one-argument Availability. The isOnline overload
    /// turns that into WhenOffline when offline: ReserveSale with isOnline false gives WhenOffline,
    /// and with isOnline true gives WhenOnline.
    /// </summary>
    private static readonly HashSet<SaleScreenButtonCommandKind> WhenOnline = new()
    {
        SaleScreenButtonCommandKind.ReserveSale, SaleScreenButtonCommandKind.AddSalesOrderToSale,
        SaleScreenButtonCommandKind.CreateOrPrintSaleItemExchangeLabels, SaleScreenButtonCommandKind.CreateOrPrintSaleExchangeLabels,
        SaleScreenButtonCommandKind.LendOutSale, SaleScreenButtonCommandKind.ShowBudgetOverview,
    };
}
