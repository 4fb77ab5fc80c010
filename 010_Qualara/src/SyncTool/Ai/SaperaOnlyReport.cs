/*
 * Report data: identifiers grouped by action, plus the folder, process file count and report file.
 */
namespace Qualara.SyncTool.Ai;

public sealed record SaperaOnlyGroup(
    string Action,
    IReadOnlyList<string> Identifiers);

public sealed record SaperaOnlyReport(
    string Folder,
    int ProcessFiles,
    IReadOnlyList<SaperaOnlyGroup> Groups,
    string ReportFile);
