/*
 * Options for the non-stock entries import, adding a parallel-call limit, a default product
 * identifier and a callback. The model-based constructor also sets ChunkSize to 1000.
 */
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.NonStockEntriesImportAction;

public class NonStockEntriesImportOptions : BaseOleDbImportOptions
{
    public int MaxParallelCalls = 8;
    public string? DefaultProductIdentifier;
    public Func<int>? CurrentMaxParallelCalls;

    public NonStockEntriesImportOptions() : base()
    {
    }
    public NonStockEntriesImportOptions(Model model)
        : base(model)
    {
        this.ChunkSize = 1000;
    }
}
