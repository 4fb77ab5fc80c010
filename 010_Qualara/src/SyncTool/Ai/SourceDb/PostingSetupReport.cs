using System;
using System.Collections.Generic;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>A report on the posting setup of one business group and location, with its comparison against Sapera.</summary>
public sealed record PostingSetupReport(
	string BusinessGroup,
	string ExportBusinessGroup,
	string Location,
	string ActiveSince,
	int Items,
	string? SaperaOrganizationalUnit,
	IReadOnlyList<string> AccountMapping,
	PostingSetupResult Analysis,
	SaperaComparison? Sapera,
	string SaperaNote,
	IReadOnlyList<string> Finance,
	string? WrittenFile)
{
	/// <summary>
	/// Set after construction through an init accessor, not a constructor parameter; stays 0 unless
	/// the creator assigns it.
	/// </summary>
	public int DeviatingItems { get; init; }

	/// <summary>
	/// Defaults to an empty array, so readers never meet null when no examples are assigned.
	/// </summary>
	public IReadOnlyList<DeviatingItem> DeviationExamples { get; init; } = Array.Empty<DeviatingItem>();

	public string? DeviationsFile { get; init; }
}
