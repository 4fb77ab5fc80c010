namespace Qualara.PointOfSale.OfflinePos.App.Tasks;

/// <summary>A work task type a word was matched to, with its id.</summary>
public sealed record QuickType(int Id, string Name);
