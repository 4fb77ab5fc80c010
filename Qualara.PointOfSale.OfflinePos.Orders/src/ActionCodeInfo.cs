using Qualara.Financial.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>Just enough of <see cref="ActionCode"/> for pricing and admissibility decisions, detached from the web types.</summary>
public sealed record ActionCodeInfo(
    int Id,
    string Name,
    bool ExemptVat,
    ActionCodeAccountMode? AccountMode = null,
    bool UseCostPrice = false)
{
    /// <summary>Whether a line with this code is admissible on the chosen instance.</summary>
    public bool FitsLine(OrderLineEdit line, int? orderInstanceId) => AccountMode switch
    {
        ActionCodeAccountMode.UseInstanceManufacturerAccount => orderInstanceId is not null,
        ActionCodeAccountMode.CostRelatedInstance => orderInstanceId is not null,
        ActionCodeAccountMode.PartSaleSelectedInstance =>
            line.Quantity > 0m && (line.Price ?? line.ExpectedPrice ?? 0m) >= 0m,
        _ => true
    };

    /// <summary>A code that books against an instance chosen on the line.</summary>
    public bool IsOnChosenInstance =>
        AccountMode is ActionCodeAccountMode.CostSelectedInstance or ActionCodeAccountMode.PartSaleSelectedInstance;

    /// <summary>The line's resolved price under this code; null when the code prices from cost and none is known.</summary>
    public decimal? PriceFor(OrderLineEdit line) =>
        UseCostPrice && line.CostPrice is { } cost
            ? Math.Round(
                ExemptVat ? cost : cost * (1 + line.VatRate / 100),
                2)
            : UseCostPrice ? null : line.Price;
}
