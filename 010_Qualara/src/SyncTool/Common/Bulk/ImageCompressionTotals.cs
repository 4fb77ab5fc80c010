namespace Qualara.SyncTool.Common.Bulk;

/// <summary>What a compression run achieved, in the bytes that actually cross the wire.</summary>
public sealed record ImageCompressionTotals(int Images, long BytesBefore, long BytesAfter, int Failed);
