using Qualara.SyncTool.Ai;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Everything the accountant-facing conversion report needs, and nothing else.
/// </summary>
public sealed record ConversionReportData(
    string Title,
    string Company,
    string Tenant,
    string Cutoff,
    string Source,
    IReadOnlyList<string> Summary,
    IReadOnlyList<ConversionReportFigure> Figures,
    IReadOnlyList<ConversionReportFile> Files,
    IReadOnlyList<string> DecisionLines,
    IReadOnlyList<ConversionOpenPoint> OpenPoints,
    IReadOnlyList<ConversionReportSection> Sections,
    IReadOnlyList<SetupCheckItem> FinanceSetup = null,
    IReadOnlyList<ConversionReportAttachment> Attachments = null,
    HealthCheckReport HealthCheck = null,
    int ReferenceFiles = 0,
    StandardMapping StandardMapping = null);

/// <summary>An attached PDF, by its title and path.</summary>
public sealed record ConversionReportAttachment(string Title, string PdfPath);
