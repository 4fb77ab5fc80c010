/*
 * Immutable record of one basket line passed to discounting, pairing product identity, quantity,
 * amount and flags with discount id lists and nested product facts.
 */
using System.Collections.Generic;

namespace Qualara.PointOfSale.Kernel.Discounts;

public sealed record DiscountBasketLine
{
  public required int ProductId { get; init; }

  public int? VariantId { get; init; }

  public int? InstanceId { get; init; }

  public required decimal Quantity { get; init; }

  public required decimal Amount { get; init; }

  public bool IsIntervalPrice { get; init; }

  public bool SkipIndividualLineCalculation { get; init; }

  /// <summary>
  /// Required, so every object initializer must set it; pass an empty list for none.
  /// </summary>
  public required IReadOnlyList<int> ExcludedAutomaticDiscountIds { get; init; }

  public required IReadOnlyList<int> IncludedManualDiscountIds { get; init; }

  public required DiscountProductFacts Facts { get; init; }
}
