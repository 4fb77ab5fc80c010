using System.Collections.Generic;

namespace Qualara.SyncTool.Actions.PowerBiExportAction;

/// <summary>One visual as a DAX query: its name in the report, the title shown above it, the query and its column headers.</summary>
public sealed record VisualExportQuery(string Name, string Title, string Dax, IReadOnlyList<string> Headers);

/// <summary>
/// What one report page becomes in Excel: its tables, its cards (key figures, one value per header) and the notes on
/// visuals or filters that could not be carried over.
/// </summary>
public sealed record PageExportPlan(IReadOnlyList<VisualExportQuery> Tables, IReadOnlyList<VisualExportQuery> KeyFigures, IReadOnlyList<string> Warnings);
