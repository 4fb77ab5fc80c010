/*
 * Defines immutable records for daily stock-versus-accounting differences: per-day entries list
 * unmatched appendix amounts on each side, and a result record wraps them with window and count
 * data.
 */
using System;
using System.Collections.Generic;

namespace Qualara.SyncTool.Ai.StockValue;

public sealed record NotMatchBilag(
    int AppendixNumber,
    decimal Amount);

public sealed record DailyStockAccountingDiff(
    DateTime Date,
    decimal ChangeC,
    IReadOnlyList<NotMatchBilag> NotMatchFinans,
    IReadOnlyList<NotMatchBilag> NotMatchLager);

/// <summary>
/// TopDays, both window bounds, Note and Error are nullable.
/// </summary>
public sealed record DailyStockAccountingDiffResult(
    int RowsInFile,
    int DaysWithDiffInWindow,
    int LookbackDays,
    decimal TrivialityKr,
    DateTime? WindowFrom,
    DateTime? WindowTo,
    IReadOnlyList<DailyStockAccountingDiff>? TopDays,
    string? Note,
    string? Error);
