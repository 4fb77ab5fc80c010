/*
 * Immutable record of product attributes attached to a basket line: category, search tags,
 * suppliers, an optional manufacturer and workflow type, and cost price.
 */
using System.Collections.Generic;

namespace Qualara.PointOfSale.Kernel.Discounts;

public sealed record DiscountProductFacts
{
  public required int ProductCategoryId { get; init; }

  public required IReadOnlyList<int> SearchTagIds { get; init; }

  public required IReadOnlyList<int> SupplierActorIds { get; init; }

  public int? ManufacturerActorId { get; init; }

  public int? CommunicationWorkflowTypeId { get; init; }

  /// <summary>
  /// Not required; when left unset it defaults to zero.
  /// </summary>
  public decimal CostPrice { get; init; }
}
