namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// How product prices are presented in the POS UI, persisted per device.
///
/// The backend always stores and sells prices <b>including</b> VAT — the sale
/// total is the sum of <c>UnitPrice × Quantity</c>, where <c>UnitPrice</c>
/// already carries the VAT. Showing prices <i>excluding</i> VAT is purely a
/// display choice for business customers: the tiles and the customer display
/// divide by <c>1 + rate</c> via <see cref="PriceFormatter.SplitVat"/> and no
/// money is recalculated.
/// </summary>
/// <remarks>
/// Same <c>local_setting</c> pattern as <see cref="FeatureFlags"/>: nullable
/// <c>bool</c> in the cache, mapped to a string token. Default is
/// <c>false</c>, i.e. prices include VAT — the retail norm.
/// </remarks>
public sealed class PriceDisplay
{
    private readonly LocalCache _cache;
    private const string Key = "prices_ex_vat";

    public PriceDisplay(LocalCache cache) => _cache = cache;

    public bool ExVat
    {
        // Only the exact token "true" turns the setting on; a missing setting or any other stored
        // value reads as false, which is the include-VAT default.
        get => _cache.GetSetting(Key) == "true";
        // Always writes one of the two tokens, so a value read back maps to the same flag that was
        // stored.
        set => _cache.SetSetting(Key, value ? "true" : "false");
    }
}
