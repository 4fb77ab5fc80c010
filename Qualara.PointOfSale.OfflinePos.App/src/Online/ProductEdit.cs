/*
 * Immutable value record carrying a product's name, description, trade item number and cost price,
 * each of which may be null.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record ProductEdit(string? Name, string? Description, string? GlobalTradeItemNumber, decimal? CostPrice);
