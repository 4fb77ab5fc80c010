namespace Qualara.PointOfSale.OfflinePos.Store;

// Hvordan det gik med at starte et Vipps-salg. SaperaSaleId er salgets nummer når
// Vippsen er startet; Error er begrundelsen når den ikke blev det.
public sealed record VippsStart(int? SaperaSaleId, string? Error);
