/*
 * Holds one row of a product-instance listing as an immutable record. The positional values carry
 * identity, product, pricing, ownership and stock quantities, while the init-only properties add
 * optional variant, service, address, supplier and stock-total details. Equality compares every
 * stored value, and `with` copies an item with changes.
 */
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record InstanceListItem(
    int Id,
    string? Identifier,
    string? SerialNumber,
    string? RegistrationNumber,
    string? DisplayName,
    int ProductId,
    string? ProductName,
    string? ProductIdentifier,
    decimal? SalesPrice,
    decimal CostPrice,
    DateTimeOffset? SoldAt,
    string? Owner,
    int? OwnerId,
    bool IsUsed,
    decimal Available,
    decimal Reserved,
    decimal AvailableElsewhere,
    DateTimeOffset CreatedAt)
{
    /// <summary>
    /// Derived from SoldAt alone: a null SoldAt gives false even when SalesPrice or Owner is set.
    /// </summary>
    public bool IsSold => SoldAt.HasValue;

    /// <summary>
    /// Init-only values sit outside the constructor, so they stay null, false or zero unless set in
    /// an initializer, and Deconstruct omits them.
    /// </summary>
    public int? VariantId { get; init; }
    public string? VariantName { get; init; }
    public string? ExternalNumber { get; init; }
    public DateTimeOffset? ConstructionDate { get; init; }
    public bool IsSerialNumberAutomaticallyGenerated { get; init; }
    public string? Barcode { get; init; }
    public DateTimeOffset? ServiceInitiationDate { get; init; }
    public DateTimeOffset? LastServicedAt { get; init; }
    public decimal? DiscountSalesPrice { get; init; }
    public decimal? PurchasePrice { get; init; }
    public decimal? InitialCost { get; init; }
    public bool IsSecondHand { get; init; }
    public DateTimeOffset? UpdatedAt { get; init; }
    public int? StockOrganizationalUnitId { get; init; }
    public string? CategoryName { get; init; }
    public string? Address { get; init; }
    public string? AddressLine1 { get; init; }
    public string? PostalCode { get; init; }
    public string? PostalDistrict { get; init; }
    public string? Country { get; init; }
    public int? UsedById { get; init; }
    public string? UsedBy { get; init; }
    /// <summary>
    /// These nullable totals, unlike Available and Reserved, let an unknown count differ from zero.
    /// </summary>
    public decimal? StockCount { get; init; }
    public decimal? StockCountTotal { get; init; }
    public decimal? AvailableCountTotal { get; init; }
    public decimal? ReservedCountTotal { get; init; }
    public DateTimeOffset? OriginalStockDate { get; init; }
    public DateTimeOffset? LastAdditionDate { get; init; }
    public DateTimeOffset? LastRemovalDate { get; init; }
    public string? MainSupplierIdentifier { get; init; }
    public int? MainSupplierActorId { get; init; }
    public string? MainSupplierName { get; init; }
    public decimal? StockValue { get; init; }
}
