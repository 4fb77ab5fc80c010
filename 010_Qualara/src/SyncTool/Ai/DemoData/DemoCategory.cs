/*
 * Pairs a demo category identifier with its display name.
 */
namespace Qualara.SyncTool.Ai.DemoData;

public sealed record DemoCategory(string Identifier, string DisplayName);
