/*
 * Immutable records pair a listed folder's sync files with an optional extract summary; record
 * equality compares each property, with the lists compared by reference.
 */
using System;
using System.Collections.Generic;

namespace Qualara.SyncTool.Ai
{
	/// <summary>
	/// TotalSupportedFiles and Truncated are set separately from Files, so nothing here ties them
	/// to Files.Count.
	/// </summary>
	public sealed record FolderListing(
		string Path,
		IReadOnlyList<FolderFileInfo> Files,
		int TotalSupportedFiles,
		bool Truncated,
		ExtractSummary Extract = null);

	/// <summary>Compact view of the extract → sync handoff summary for the AI.</summary>
	public sealed record ExtractSummary(
		string Database,
		string Company,
		DateTime ExtractedAt,
		string Format,
		IReadOnlyList<string> Decisions,
		IReadOnlyList<string> CheckResults,
		IReadOnlyList<string> Runbook = null,
		IReadOnlyList<string> ImportFindings = null,
		SourceDb.ExtractConversion Conversion = null);
}
