using System;
using System.Collections.Generic;
using Qualara.PointOfSale.Kernel.Totals;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// A parked sale: the basket lines, the discount, the customer, the
/// acquisition reason, when it was parked, the free-text notes typed on it,
/// the reservation it belongs to and whether it is in production.
/// </summary>
public sealed record ParkedSale(
    IReadOnlyList<BasketLine> Lines,
    SaleGlobalDiscount GlobalDiscount,
    CustomerInfo Customer,
    SaleAcquisition? Acquisition = null,
    DateTimeOffset? ParkedAt = null,
    SaleNotes? Notes = null,
    int? ReservationId = null)
{
    /// <summary>
    /// Kept out of the positional parameters, so it is false unless set with an initializer; the
    /// load sets it from the stored sale.
    /// </summary>
    public bool InProduction { get; init; }
}

/// <summary>
/// What a list of parked sales shows of one of them: its slot, a one-line
/// summary, the amount, the customer, the acquisition reason, when it was
/// parked and whether it is in production.
/// </summary>
public sealed record ParkedSaleSummary(
    int Slot,
    string Summary,
    decimal Amount,
    string Customer,
    SaleAcquisition? Acquisition,
    DateTimeOffset? ParkedAt)
{
    /// <summary>
    /// Init-only and outside the constructor, like the flag on the parked sale, so it defaults to
    /// false when not set.
    /// </summary>
    public bool InProduction { get; init; }
}
