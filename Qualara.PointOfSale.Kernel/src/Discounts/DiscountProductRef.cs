/*
 * Points at a product, with the variant id allowed to be null.
 */
namespace Qualara.PointOfSale.Kernel.Discounts;

public sealed record DiscountProductRef(int ProductId, int? VariantId);
