using System.Collections.Generic;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>The result of checking one file of a plan.</summary>
public sealed record PlanFileCheck(
	string FileName,
	string SaperaAction,
	long? Rows,
	IReadOnlyList<string> Problems);
