using System.Threading;

namespace Qualara.SyncTool.Common.Bulk;

public sealed record BulkPlanItem(IBulkRow Row, bool Changes, string Before, string After, string? Error = null);
public sealed record BulkResult(IBulkRow Row, BulkOutcome Outcome, string Message);

/// <summary>
/// What the bulk form operates on. A maintenance change prepares a <b>plan</b> from the
/// user's selection and then applies it one row at a time, reporting each outcome as it
/// happens, so a failure part-way through is visible and the rest is not thrown away.
/// </summary>
/// <typeparam name="TRow">The flat structure of the entity's rows.</typeparam>
/// <typeparam name="TClient">The entity's access object.</typeparam>
/// <typeparam name="TCatalog">What the change needs to resolve names to ids.</typeparam>
public abstract class BulkChange<TRow, TClient, TCatalog>
    where TRow : IBulkRow
{
    /// <summary>
    /// The change, in words, for the confirmation screen.
    /// </summary>
    public abstract string Describe(TCatalog catalog, Func<string, string> text);

    /// <summary>
    /// Why the change cannot be done at all, or <c>null</c>. It is asked once the parameters
    /// are chosen and the catalog is in, before anything runs.
    /// </summary>
    public abstract string? Validate(TCatalog catalog, Func<string, string> text);

    /// <summary>
    /// Prepares the plan - reads the current state of each row; those already current are
    /// then not written.
    /// </summary>
    public abstract IReadOnlyList<BulkPlanItem> Plan(
        TClient client, TCatalog catalog, IReadOnlyList<TRow> rows, Func<string, string> text, CancellationToken cancellationToken);

    /// <summary>One row's change.</summary>
    protected abstract string? ApplyOne(TClient client, TCatalog catalog, TRow row);

    /// <summary>
    /// How many writes a change applies at once.
    /// </summary>
    private const int Parallelism = 4;
    protected virtual int MaxParallel => Parallelism;

    /// <summary>
    /// Applies the plan - rows already current are reported without a write, the others are
    /// written a few at a time (inside the client's own throttle) and each outcome is
    /// reported as it happens, in any order. One row's failure does not stop the others.
    /// </summary>
    public virtual async Task ApplyAsync(
        TClient client, TCatalog catalog, IReadOnlyList<BulkPlanItem> plan, Action<BulkResult> report, Func<string, string> text,
        CancellationToken cancellationToken)
    {
        foreach (var item in plan.Where(it => !it.Changes))
        {
            // Rows the plan leaves untouched are reported first and without a write. A plan error
            // marks the row Failed, and otherwise the plan's before text is shown as its current
            // state.
            report(new BulkResult(item.Row, item.Error == null ? BulkOutcome.Unchanged : BulkOutcome.Failed, item.Error ?? item.Before));
        }

        // The throttle is looked up once for the whole plan and is shared by every write below.
        var throttle = (client as IThrottledBulkClient)?.Throttle;
        // At most MaxParallel writes run at once. With the default of 4 and 10 changing rows, six
        // tasks wait here until a slot frees up.
        using var gate = new SemaphoreSlim(MaxParallel);
        await Task.WhenAll(plan.Where(it => it.Changes).Select(async item =>
        {
            // The wait comes before the try, so a task cancelled while waiting never reaches the
            // finally and never releases a slot it did not take.
            await gate.WaitAsync(cancellationToken);
            try
            {
                // Task.Run keeps the synchronous write off the caller's thread, so the gate's
                // limit is the only thing bounding concurrency.
                var (error, trail) = await Task.Run(() => throttle.Measure("write", cancellationToken, () => ApplyOneReporting(client, catalog, (TRow)item.Row)), cancellationToken);
                // A null trail falls back to the plan's before and after, joined by an arrow.
                report(error == null ? new BulkResult(item.Row, BulkOutcome.Changed, trail ?? item.Before + " → " + item.After) : new BulkResult(item.Row, BulkOutcome.Failed, error));
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown rather than reported, so Task.WhenAll faults and the
                // rest of the run stops instead of listing every row as failed.
                throw;
            }
            catch (Exception e)
            {
                // Any other exception fails only this row. Its message becomes the reported text
                // and the other rows carry on.
                report(new BulkResult(item.Row, BulkOutcome.Failed, e.Message));
            }
            finally
            {
                // The slot is released on every exit path, including cancellation during the
                // write, so waiting rows can still proceed.
                gate.Release();
            }
        }));
    }

    /// <summary>
    /// One row's write with an optional trail describing it; <c>null</c> trail means the
    /// outcome is shown as the plan's before and after.
    /// </summary>
    protected virtual (string? Error, string? Trail) ApplyOneReporting(TClient client, TCatalog catalog, TRow row)
        => (ApplyOne(client, catalog, row), null);
}
