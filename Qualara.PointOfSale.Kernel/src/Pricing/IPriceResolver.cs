namespace Qualara.PointOfSale.Kernel.Pricing;

/// <summary>
/// Computes the price of one sold unit.
/// </summary>
public interface IPriceResolver
{
    /// <summary>
    /// The result is the price of one sold unit, not of the whole line. Any multiplication by
    /// quantity happens outside this call.
    /// </summary>
    PriceResult Resolve(PriceRequest request);

    /// <summary>
    /// True when the change from <paramref name="quantityAtIntervalPriceOnSale"/> to
    /// <paramref name="newQuantity"/> requires an ordinal-quantity price to be picked.
    /// </summary>
    bool NeedsOrdinalPrice(PriceRequest request, decimal quantityAtIntervalPriceOnSale, decimal newQuantity);
}
