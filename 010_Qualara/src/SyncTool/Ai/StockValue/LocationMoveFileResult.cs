/*
 * Holds the outcome of moving stock from one location to another: the result CSV path, both
 * locations, moved and skipped row counts with sample texts, and an error text. The trailing
 * counters and no-target samples default to zero and null when left out.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Compression;
using System.Runtime.Loader;


using ExcelDataReader;

using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

using NLog;

namespace Qualara.SyncTool.Ai.StockValue;

/// <summary>Result of a location-to-location stock move file.</summary>
public sealed record LocationMoveFileResult(
    string? ResultCsvPath,
    string FromLocation,
    string ToLocation,
    int ItemsMoved,
    decimal TotalQuantity,
    int SkippedVariantRows,
    int SkippedZeroRows,
    IReadOnlyList<string> SkippedVariantSamples,
    string Error,
    int ResolvedByStrategy = 0,
    int UsedFallback = 0,
    int SkippedNoTargetRows = 0,
    IReadOnlyList<string>? SkippedNoTargetSamples = null)
{
    /// <summary>
    /// Builds a failure with a null CSV path, empty locations, zero counts, no samples and the
    /// message as Error; SkippedNoTargetSamples stays null rather than empty.
    /// </summary>
    public static LocationMoveFileResult Failed(string message) =>
        new(null, "", "", 0, 0, 0, 0, Array.Empty<string>(), message);
}
