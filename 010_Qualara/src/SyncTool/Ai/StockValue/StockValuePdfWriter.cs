/*
 * Records that carry a stock-value diagnosis into a PDF writer and report its outcome: title,
 * customer, reconciliation figures, summary lines, sections and actions in, and the PDF path,
 * error and opened flag out.
 */
using System.Collections.Generic;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;

namespace Qualara.SyncTool.Ai.StockValue;

public sealed record StockValueDiagnosisPdfSection(
    string Heading,
    string Body,
    bool PriorAdjustmentsFound = false);

/// <summary>
/// Nullable figures let a value be absent rather than shown as zero.
/// </summary>
public sealed record StockValueReconciliation(
    decimal? StockValue,
    decimal? FifoValue,
    decimal? BookedValue,
    decimal? TemporaryNegativeStockValue = null,
    decimal? PermanentDiff = null);

public sealed record StockValueDiagnosisPdfInput(
    string FilePath,
    string CustomerName,
    string Title,
    StockValueReconciliation Reconciliation,
    IReadOnlyList<string> SummaryLines,
    IReadOnlyList<StockValueDiagnosisPdfSection> Sections,
    IReadOnlyList<string> Actions);

public sealed record StockValueDiagnosisPdfResult(
    string PdfPath,
    string Error,
    bool Opened = false);
