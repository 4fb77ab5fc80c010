namespace Qualara.SyncTool.Ai;

/// <summary>One job's reconciliation PDF.</summary>
public sealed record ReconciliationReport(
    string Name,
    string SystemName,
    string? XlsxPath,
    string? PdfPath,
    string? Error,
    string? Note,
    string Rows);

/// <summary>The reconciliation PDFs of one rebook window.</summary>
public sealed record ReconciliationReportsResult(
    string Folder,
    DateTime From,
    DateTime Cutoff,
    bool IncludeDraft,
    IReadOnlyList<ReconciliationReport> Reports);
