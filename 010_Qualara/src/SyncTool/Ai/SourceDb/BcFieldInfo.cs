using System.Collections.Generic;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// Human-readable metadata for a single Business Central field: its caption and its option values.
/// </summary>
public sealed record BcFieldInfo(string Caption, IReadOnlyList<OptionValue> Options);
