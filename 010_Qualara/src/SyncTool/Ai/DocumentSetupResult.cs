namespace Qualara.SyncTool.Ai;

/// <summary>
/// Markdown and HTML paths plus the step count of a generated document setup.
/// </summary>
public sealed record DocumentSetupResult(
    string MarkdownPath,
    string HtmlPath,
    int StepCount);
