/*
 * Immutable value pairing an amount kind with a decimal value.
 */
namespace Qualara.PointOfSale.Kernel.Discounts;

public sealed record DiscountAmount(DiscountAmountKind Kind, decimal Value);
