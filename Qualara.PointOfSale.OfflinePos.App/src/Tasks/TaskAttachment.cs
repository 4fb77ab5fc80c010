namespace Qualara.PointOfSale.OfflinePos.App.Tasks;

/// <summary>
/// Media gekoppeld aan een task.
/// </summary>
public sealed record TaskAttachment(int MediaItemId, string Name, bool IsImage);
