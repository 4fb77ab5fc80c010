using System.Diagnostics.CodeAnalysis;

namespace Qualara.SyncTool.Ai
{
    /// <summary>
    /// One section of a conversion report.
    /// </summary>
    public sealed record ConversionReportSection(string Heading, string Body);

    /// <summary>One row of the figures table - customer, source and Sapera side by side.</summary>
    public sealed record ConversionReportFigure(
        string Name, decimal? Customer, decimal? Source, decimal? Sapera, bool? Matches, string Note,
        bool Explained = false, bool FromReports = false);

    /// <summary>One file of the verification table, with its verdict already worked out.</summary>
    public sealed record ConversionReportFile(string File, string What, long Rows, string State, string Verified,
        ImportCheck Check = ImportCheck.None);
}
