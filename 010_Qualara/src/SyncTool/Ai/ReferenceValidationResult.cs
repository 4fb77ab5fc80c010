using System;
using System.Collections.Generic;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Validatie-uitkomst voor één "outgoing FK column in staged step → set of
/// values in input-CSV".
/// </summary>
/// <param name="SaperaChecked">
/// <c>true</c> wanneer de ontbrekende waarden ook bij Sapera gecontroleerd zijn.
/// </param>
/// <param name="ReferenceAction">
/// Action die de ontbrekende waarden zou kunnen aanvullen; null wanneer er
/// geen bekend is.
/// </param>
public sealed record ReferenceValidationResult(
    string DependentFile,
    string DependentColumn,
    string ReferenceFile,
    string ReferenceColumn,
    int CheckedDistinctValues,
    int MissingCount,
    IReadOnlyList<string> MissingSample,
    bool SaperaChecked = false,
    string? ReferenceAction = null,
    int MissingRows = 0,
    IReadOnlyList<int>? MissingSampleRows = null);
