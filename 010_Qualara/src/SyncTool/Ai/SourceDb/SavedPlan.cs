using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>A summary of a plan that was re-read from disk.</summary>
public sealed record SavedPlan(
	string Path,
	int Files,
	int Excluded,
	int Wishes,
	int Checks,
	int? Problems,
	int? UnaddressedTables,
	int? UncoveredWishes,
	string? OutputFolder,
	IReadOnlyList<string> MissingInOutputFolder,
	string Note);
