namespace Qualara.SyncTool.Ai;

using System.Data.Common;

using Sync.Extensions;

/// <summary>
/// Per-import progress callbacks: records checked so far and the total number to check.
/// </summary>
public sealed class ImportProgress
{
    /// <summary>No-op progress - for imports that own their own reporting.</summary>
    public static readonly ImportProgress None = new(_ => { }, _ => { });
    /// <summary>
    /// Done and Total forward each count unchanged to these callbacks; None supplies no-op lambdas,
    /// so imports can always report without checking for a missing progress.
    /// </summary>
    private readonly Action<int> done;
    private readonly Action<int> total;

    /// <summary>Constructs a progress that reports to the given callbacks.</summary>
    public ImportProgress(Action<int> done, Action<int> total)
    {
        // The callbacks are stored as given, so whatever they capture is called on every report.
        this.done = done;
        this.total = total;
    }

    /// <summary>Records checked so far (timeline/connection keys in Sapera, or rows re-read from the file).</summary>
    public void Done(int count) => done(count);

    /// <summary>The total number of records to check.</summary>
    public void Total(int count) => total(count);
}
