using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// How a future sale is being acquired at the point of noting it: taken along for pickup, or delivered, with
/// the planned time and, for a delivery, its state.
/// </summary>
public sealed record SaleAcquisition(
    SaleAcquisitionKind Kind,
    DateTimeOffset? PlannedAt,
    SaleDeliveryState? DeliveryState = null)
{
    /// <summary>
    /// A compact operational summary, e.g. <c>Levering 14:30 · I levering</c>: the kind, the planned time, and
    /// for a delivery its state.
    /// </summary>
    public string Text
    {
        get
        {
            // Any kind other than Delivery is shown as pickup.
            string kind = Kind == SaleAcquisitionKind.Delivery ? "Levering" : "Afhentning";
            // Formats the planned time in its own offset, e.g. 14:30; with no planned time the
            // time part is left out entirely.
            string time = PlannedAt is { } plannedAt ? $" {plannedAt:HH:mm}" : "";
            // The state appears only for deliveries with a named state, so a pickup never shows
            // one, e.g. "Afhentning 09:15".
            string state = Kind == SaleAcquisitionKind.Delivery && DeliveryStateName(DeliveryState) is { } name ? $" · {name}" : "";

            return $"{kind}{time}{state}";
        }
    }

    /// <summary>The danish name of a delivery state; <c>null</c> for no state and for any other state.</summary>
    public static string? DeliveryStateName(SaleDeliveryState? state) => state switch
    {
        SaleDeliveryState.InDelivery => Texts.L("I levering"),
        SaleDeliveryState.Delivered => Texts.L("Leveret"),
        _ => null,
    };
}
