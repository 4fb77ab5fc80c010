namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// En operatør i kassen.
/// <list type="bullet">
/// <item><see cref="UserId"/> — operatørens bruker-id.</item>
/// <item><see cref="Name"/> — operatørens navn.</item>
/// <item><see cref="PinHash"/> — hash av PIN-en.</item>
/// </list>
/// </summary>
public sealed record OperatorInfo(int UserId, string Name, string? PinHash);
