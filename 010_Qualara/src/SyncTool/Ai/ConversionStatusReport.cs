/*
 * Bundles a folder's conversion summary: counts by key, per-file statuses and runbook lines.
 */
using System.Text.Json.Serialization;
using CsvHelper;
using ExcelDataReader;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Tenant is nullable; equality compares each positional value, collections by reference.
/// </summary>
public sealed record ConversionStatusReport(
    string Folder,
    string? Tenant,
    IReadOnlyDictionary<string, int> Counts,
    IReadOnlyList<ConversionFileStatus> Files,
    IReadOnlyList<string> Runbook);
