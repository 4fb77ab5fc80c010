namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// One row of the exchange-pool admin page: a server-issued label and the
/// derived usage status.
/// </summary>
public sealed record ExchangeLabelRow(
  int Id,
  string Identifier,
  string Kind,
  string? SaleIdentifier,
  string? ReturnSaleIdentifier,
  DateTimeOffset CreatedAt,
  DateTimeOffset? ActivationDate,
  decimal? Quantity,
  bool IsUsed,
  bool IsReturned,
  bool IsExpired
);
