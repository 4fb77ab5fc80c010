/*
 * Immutable record carrying the date, optional customer and lines that a discount calculation
 * works on.
 */
using System;
using System.Collections.Generic;

namespace Qualara.PointOfSale.Kernel.Discounts;

public sealed record DiscountBasket
{
	public required DateTimeOffset CalculationDate { get; init; }
	public DiscountCustomer? Customer { get; init; }
	public required IReadOnlyList<DiscountBasketLine> Lines { get; init; }
}
