namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// One object from the BC <c>[Object Metadata]</c> table with its raw metadata bytes.
/// </summary>
public sealed record BcMetadataObject(int ObjectType, int ObjectId, byte[] Metadata, string? TableName = null);
