using System;
using System.Collections.Generic;
using Qualara.PointOfSale.Kernel.Totals;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// The shape of a sale while it is alive on this machine: its lines, payments, global
/// discount, customer and charges, plus the optional details that travel with it.
/// </summary>
public sealed record StoredSale(
    Guid SaleId,
    List<StoredLine> Lines,
    List<SalePayment> Payments,
    SaleGlobalDiscount GlobalDiscount,
    CustomerInfo Customer,
    List<InvoiceCharge> Charges,
    SaleAcquisition? Acquisition = null,
    DateTimeOffset? ParkedAt = null,
    SaleNotes? Notes = null,
    int? ReservationId = null,
    decimal? DebtorSettlement = null,
    decimal? Deposit = null,
    bool InProduction = false,
    string? ReservedNumber = null,
    PendingVipps? Vipps = null,
    PendingCardPayment? CardPayment = null);

/// <summary>A supplement set together with its priced options.</summary>
public sealed record SupplementChoice(SupplementSet Set, IReadOnlyList<SupplementPrice> Options);

/// <summary>A catalog supplement option with its resolved price.</summary>
public sealed record SupplementPrice(SupplementOption Option, decimal Price);
