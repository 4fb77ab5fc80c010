/*
 * Holds the outcome of producing a conversion report: PDF path, error text, figures and file
 * verification counts.
 */
namespace Qualara.SyncTool.Ai;

/// <summary>
/// Callers may omit the last three values, which then default to false and null.
/// </summary>
public sealed record ConversionReportResult(
    string PdfPath,
    string Error,
    IReadOnlyList<ConversionReportFigure> Figures,
    int FilesVerified,
    int FilesNotVerified,
    bool Opened = false,
    string PackagePath = null,
    IReadOnlyList<string> DifferingFiles = null);
