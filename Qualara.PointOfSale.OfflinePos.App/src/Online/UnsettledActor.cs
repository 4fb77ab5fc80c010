namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Customer or supplier with a non-zero balance.
/// </summary>
public sealed record UnsettledActor(int ActorId, string Name, decimal Amount);
