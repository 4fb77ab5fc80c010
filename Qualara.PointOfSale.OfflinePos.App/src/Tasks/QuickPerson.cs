namespace Qualara.PointOfSale.OfflinePos.App.Tasks;

/// <summary>A person a name was matched to.</summary>
public sealed record QuickPerson(int UserId, string Name);
