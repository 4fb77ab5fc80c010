/*
 * Immutable value pairing a saved definition's file path with its step count.
 */
namespace Qualara.SyncTool.Ai;

public sealed record SaveDefinitionResult(string Path, int StepCount);
