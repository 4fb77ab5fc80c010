/*
 * Outcome of a demo-data build: success flag, directory, entity counts, steps and errors;
 * Documents and Cancelled default to null.
 */
using System.Collections.Generic;

namespace Qualara.SyncTool.Ai;

public sealed record ConstructDemoDataResult(
    bool Ok, string WorkingDirectory,
    int Suppliers, int Customers, int Categories, int Products,
    IReadOnlyList<ConstructDemoDataStep> Steps,
    IReadOnlyList<string> Errors,
    ConstructDemoDataDocuments? Documents = null,
    string? Cancelled = null);
