/*
 * Immutable records for sales order summaries, order lines and sale-screen buttons, with order
 * state and button command types taken from service client namespaces through the aliases below.
 */
using System.Text.Json;
using SaleScreenButtonCommandKind = Qualara.PointOfSale.Web.ServiceClients.SaleScreenButtonCommandKind;
using SalesOrderState = Qualara.Financial.Web.ServiceClients.SalesOrderState;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// Positional record with value equality, so two summaries holding the same values compare equal;
/// CustomerId may be null.
/// </summary>
public sealed record SalesOrderSummary(
    int Id,
    long Number,
    string CustomerName,
    int? CustomerId,
    decimal TotalAmount,
    SalesOrderState State,
    DateTimeOffset CreatedAt);

/// <summary>
/// Amount is stored as given, not computed from Quantity and Price; VatRate and both account
/// numbers may be null.
/// </summary>
public sealed record SalesOrderLine(
    int ItemId,
    int ProductId,
    int? VariantId,
    string? DisplayName,
    decimal Quantity,
    decimal Price,
    decimal Amount,
    decimal? VatRate,
    string? SalesAccountNumber,
    string? VatAccountNumber);

public sealed record ScreenButton
{
    /// <summary>
    /// Row, Column, RowSpan, ColumnSpan, Caption and Command are required, so an initializer
    /// omitting any fails to compile; other members default to null or false.
    /// </summary>
    public required int Row { get; init; }
    public required int Column { get; init; }
    public required int RowSpan { get; init; }
    public required int ColumnSpan { get; init; }
    public required string Caption { get; init; }
    public int? BackgroundColor { get; init; }
    public int? TextColor { get; init; }
    public required SaleScreenButtonCommandKind Command { get; init; }
    public string? PaymentOptionSystemName { get; init; }
    public bool IsDirect { get; init; }
    public bool AutomaticallyCompleteSale { get; init; }
    public int? LineDiscountType { get; init; }
    public string? Category { get; init; }
    public int? ParkPosition { get; init; }
    public int? FetchPosition { get; init; }
    public string? ProductDashboardTabSystemName { get; init; }
    public decimal? CostMarkupPercent { get; init; }
    public int? CostScope { get; init; }
    public bool AskCostMarkup { get; init; }
}
