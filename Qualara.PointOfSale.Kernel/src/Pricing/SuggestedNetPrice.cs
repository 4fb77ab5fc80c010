/*
 * Positional immutable record pairing a suggested net amount with an optional behavior kind.
 */
using Qualara.PointOfSale.Kernel.Discounts;

namespace Qualara.PointOfSale.Kernel.Pricing;

public sealed record SuggestedNetPrice(decimal Amount, SuggestedNetPriceBehaviorKind? BehaviorKind);
