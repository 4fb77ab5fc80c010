using Qualara.Financial.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>A configured currency; <see cref="IsDefault"/> marks the default one.</summary>
public sealed record QuoteCurrency(int Id, string IsoCode, bool IsDefault);

/// <summary>
/// A product offered alongside an order line. <see cref="Quantity"/> is the offered quantity, <see cref="ScalesWithQuantity"/> whether it grows with the line's quantity, <see cref="Price"/> an offer price, <see cref="PricePercent"/> a percentage of the line price, and <see cref="AddAutomatically"/> whether the offer is added automatically.
/// </summary>
public sealed record RelatedOffer(int ProductId, int? VariantId, string Name, decimal Quantity, bool ScalesWithQuantity, decimal? Price, decimal? PricePercent, bool AddAutomatically);
