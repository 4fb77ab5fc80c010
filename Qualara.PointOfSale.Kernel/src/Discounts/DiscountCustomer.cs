/*
 * Immutable customer description: optional actor id, a required group id list and an optional
 * category system name.
 */
using System.Collections.Generic;

namespace Qualara.PointOfSale.Kernel.Discounts;

public sealed record DiscountCustomer
{
	public int? ActorId { get; init; }
	public required IReadOnlyList<int> ActorGroupIds { get; init; }
	public string? DebtorCategorySystemName { get; init; }
}
