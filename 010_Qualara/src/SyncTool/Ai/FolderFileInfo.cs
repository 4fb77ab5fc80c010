using System.Collections.Generic;

namespace Qualara.SyncTool.Ai
{
	/// <summary>One sync file: headers plus a few sample rows.</summary>
	public sealed record FolderFileInfo(
		string Name,
		string FilePath,
		string FileType,
		IReadOnlyList<string> Columns,
		IReadOnlyList<IReadOnlyDictionary<string, string>> SampleRows,
		ExtractedFileInfo Extract = null);

	/// <summary>Provenance of a SaperaV5 extract file (db → file).</summary>
	public sealed record ExtractedFileInfo(
		string Purpose,
		string SaperaAction,
		IReadOnlyList<string> SourceTables,
		long Rows,
		string Error,
		IReadOnlyDictionary<string, string> ColumnMeanings,
		string LoginUnit = null);
}
