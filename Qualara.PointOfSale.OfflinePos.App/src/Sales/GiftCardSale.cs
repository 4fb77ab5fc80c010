namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// Gavekort-salget den offline kassemaskine betjener. Lydløst: Qualara.Core forstår ikke et gavekort,
/// og en optælling kastes bort, lige så snart systemet kender det. Værdien fastholdes ved købet
/// og følger med — kortet skal kunne løses på samme beløb hvis ordren senere genåbnes.
/// </summary>
public sealed record GiftCardSale(Guid CardId, long Number, string TypeName);
