/*
 * Derives a price preview from cost, gross price and VAT rate: net price, absolute margin and
 * margin percentage, each null when its inputs are missing.
 */
namespace Qualara.SyncTool.Common.Bulk;

public sealed record PricePreview(
    decimal? Cost,
    decimal? Net,
    decimal? Gross,
    decimal? Db,   // Deckungsbeitrag absolut
    decimal? Dg)   // Deckungsbeitrag %
{
    public static readonly PricePreview None = new(default, default, default, default, default);

    public static PricePreview Of(decimal? cost, decimal? gross, decimal? vatRate)
    {
        var net = ProductEditing.Net(gross, vatRate);
        // Null if net or cost is null; otherwise rounded half away from zero, so net 50, cost 30
        // gives 20.
        var db = net - cost is { } d ? Math.Round(d, 2, MidpointRounding.AwayFromZero) : (decimal?)null;
        // Zero net yields null instead of dividing by zero; db 20 over net 50 gives 40.
        var dg = db is { } b && net is { } n && n != 0
            ? Math.Round(b * 100 / n, 2, MidpointRounding.AwayFromZero)
            : (decimal?)null;
        return new(cost, net, gross, db, dg);
    }
}
