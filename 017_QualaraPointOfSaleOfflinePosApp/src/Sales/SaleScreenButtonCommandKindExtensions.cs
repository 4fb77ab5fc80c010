using Qualara.PointOfSale.Web.ServiceClients;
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
        => command is SaleScreenButtonCommandKind.PayTendered or SaleScreenButtonCommandKind.PayExact
            or SaleScreenButtonCommandKind.PayCash or SaleScreenButtonCommandKind.PayByCard
            or SaleScreenButtonCommandKind.PayByVoucher or SaleScreenButtonCommandKind.PayByCardHP;

    /// <summary>
    /// Availability checks this set first, so a command listed here is Available even if it also
    /// appears in another set. A command in none of the three sets falls through to NotYet. Invalid
    /// is listed here, so it reports as Available.
    /// </summary>
    private static readonly HashSet<SaleScreenButtonCommandKind> Available = new()
    {
        SaleScreenButtonCommandKind.Barcode, SaleScreenButtonCommandKind.Card, SaleScreenButtonCommandKind.PayCashLevel2,
        SaleScreenButtonCommandKind.PayCardOnSite, SaleScreenButtonCommandKind.PayCardOffsite, SaleScreenButtonCommandKind.QuickCash,
        SaleScreenButtonCommandKind.Invalid, SaleScreenButtonCommandKind.PayTendered, SaleScreenButtonCommandKind.PayExact,
        SaleScreenButtonCommandKind.PayCash, SaleScreenButtonCommandKind.Burst, SaleScreenButtonCommandKind.OpenCashDrawer,
        SaleScreenButtonCommandKind.PayByCard, SaleScreenButtonCommandKind.PayByVoucher, SaleScreenButtonCommandKind.BatchTable,
        SaleScreenButtonCommandKind.BatchSale, SaleScreenButtonCommandKind.Events, SaleScreenButtonCommandKind.Recall,
        SaleScreenButtonCommandKind.NextPayment, SaleScreenButtonCommandKind.PayCashTendered, SaleScreenButtonCommandKind.Discount,
        SaleScreenButtonCommandKind.UseCoupon, SaleScreenButtonCommandKind.PayTransport, SaleScreenButtonCommandKind.PayCashAdvance,
        SaleScreenButtonCommandKind.CancelCoupon, SaleScreenButtonCommandKind.FLAX, SaleScreenButtonCommandKind.NewClosingShift,
        SaleScreenButtonCommandKind.Home, SaleScreenButtonCommandKind.PrintReceipt,
    };

    /// <summary>
    /// This set is checked last. The overload taking isOnline passes OnlineOnly through unchanged,
    /// whatever the connection state. Moving a command from here into WhenOnline would make it
    /// report WhenOffline while offline.
    /// </summary>
    private static readonly HashSet<SaleScreenButtonCommandKind> OnlineOnly = new()
    {
        SaleScreenButtonCommandKind.PayByVendor, SaleScreenButtonCommandKind.PayByOrder, SaleScreenButtonCommandKind.PayByMenu,
        SaleScreenButtonCommandKind.Shared, SaleScreenButtonCommandKind.Split, SaleScreenButtonCommandKind.SelectTable,
        SaleScreenButtonCommandKind.FLAX1216, SaleScreenButtonCommandKind.FLAX32,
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
    /// These commands are the only ones whose class depends on the connection. The overload taking
    /// isOnline turns WhenOnline into WhenOffline when isOnline is false. This set is checked after
    /// Available and before OnlineOnly, so an entry here loses to Available and beats OnlineOnly.
    /// PayByCardHP is a payment command that sits here, so it is not in the always-available set.
    /// </summary>
    private static readonly HashSet<SaleScreenButtonCommandKind> WhenOnline = new()
    {
        SaleScreenButtonCommandKind.PayByCardFail, SaleScreenButtonCommandKind.PayByVoucherCreate, SaleScreenButtonCommandKind.PayCoupon,
        SaleScreenButtonCommandKind.PayByCardHP, SaleScreenButtonCommandKind.TableReprocess,
    };
}
