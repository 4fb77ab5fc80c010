/*
 * Holds one step's outcome: action, success flag, summary and errors.
 */
using System.Collections.Generic;

namespace Qualara.SyncTool.Ai;

public sealed record ConstructDemoDataStep(string Action, bool Ok, string Summary, IReadOnlyList<string> Errors);
