using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;

/// <summary>
/// Thrown by a handler to set a change aside with its own message, which is kept unshortened.
/// </summary>
public sealed class ChangeRefusedException : Exception
{
    public ChangeRefusedException(string message) : base(message) { }
}

/// <summary>
/// Drives the change journal: when the user is signed in, takes the open changes from
/// the oldest, checks whether each still fits the data of the server, and applies them.
///
/// <para>
/// The check is performed only for a change that carries a precondition; one without
/// is applied directly. A change whose check does not hold is marked as out of date
/// and not sent.
/// </para>
///
/// <para>
/// A change that does not belong to the signed-in user is not run and
/// <b>blocks every change after it on the same entity</b>: changes on one
/// entity must stay in the order they were captured in. The rest of the queue goes
/// on with the other entities.
/// </para>
/// </summary>
public sealed class JournalRunner
{
    /// <summary>
    /// The journal and session are fixed after construction; all rounds read the same ones.
    /// </summary>
    private ChangeJournal journal;
    private SaperaSession session;
    private readonly Dictionary<string, IChangeHandler> _handlers;
    /// <summary>
    /// One round at a time: LoopAsync and any direct call to RunAsync share this gate, so two
    /// rounds never send the same entry twice.
    /// </summary>
    private readonly SemaphoreSlim _gate = new(1, 1);

    // How soon the loop comes round again while changes of the signed-in user are
    // still waiting to be sent.
    public static TimeSpan RetryInterval { get; } = TimeSpan.FromSeconds(5);

    /// <summary>
    /// Raised when a change has been applied, so the app can refresh what it has
    /// showing.
    /// </summary>
    public event Action? Applied;

    public JournalRunner(ChangeJournal journal, SaperaSession session, IEnumerable<IChangeHandler> handlers)
    {
        this.journal = journal; this.session = session;
        // Two handlers with the same Kind make ToDictionary throw, so construction fails on a
        // duplicate.
        this._handlers = handlers.ToDictionary(it => it.Kind);
    }

    /// <summary>
    /// Does what can be done now: every open change of the signed-in user that is not
    /// blocked behind another one on the same entity is tried.
    /// </summary>
    public async Task RunAsync()
    {
        // Checked before taking the gate; a sign-out during a round does not stop that round.
        if (!session.IsLoggedIn)
            return;

        await _gate.WaitAsync();
        try
        {
            // Entity keys that must not advance in this round; it is rebuilt each round, so
            // blocking lasts only as long as the cause stays in the journal.
            var blocked = new HashSet<string>();

            // Open entries are expected oldest first; the per-entity order rests on that.
            foreach (var entry in journal.OpenEntries())
            {
                // An open change that is no longer new has been dealt with already, or
                // set aside: everything after it on the same entity waits behind it.
                if (entry.State != JournalState.Pending)
                {
                    // A change set aside or out of date stays open and keeps holding back later
                    // ones on its entity until something else resolves it.
                    blocked.Add(entry.EntityKey);
                    continue;
                }

                if (blocked.Contains(entry.EntityKey))
                    continue;

                // The change belongs to somebody who is not signed in now. It is
                // not run, and the changes after it on the same entity wait behind
                // it: one entity must not be sent in an order other than the one
                // it was captured in.
                if (!entry.BelongsTo(session.Login?.UserId))
                {
                    blocked.Add(entry.EntityKey);
                    continue;
                }

                // An unknown kind is set aside rather than skipped, so it is reported once instead
                // of being retried every round.
                if (!_handlers.TryGetValue(entry.Kind, out var handler))
                {
                    journal.Mark(entry.Id, JournalState.Rejected,
                        Store.Localization.Texts.LF("Appen kender ikke ændringen '{0}'", entry.Kind));
                    blocked.Add(entry.EntityKey);
                    continue;
                }

                try
                {
                    // An empty precondition skips the handler check entirely.
                    var check = entry.Precondition.Length == 0
                        ? PreconditionCheck.Ok
                        : await handler.CheckAsync(entry);

                    // The precondition no longer holds: the change is not sent, and
                    // the ones behind it on the same entity wait.
                    if (!check.Holds)
                    {
                        journal.Mark(entry.Id, JournalState.Changed, check.Reason);
                        blocked.Add(entry.EntityKey);
                        continue;
                    }

                    // Not reached if the check throws; a failing check is handled like a failing
                    // apply below.
                    var answer = await handler.ApplyAsync(entry);

                    journal.Mark(entry.Id, JournalState.Sent, null, result: answer);
                    // Raised inside the gate, once per applied change, so a handler must not call
                    // RunAsync and wait on it.
                    Applied?.Invoke();
                }
                catch (OfflineException)
                {
                    // Somewhere in between the connection has dropped. The rest will
                    // be done the next time it comes back.
                    return;
                }
                catch (ChangeRefusedException refused)
                {
                    // A refusal blocks the entity like any other failure, so later changes on it
                    // wait until this one is dealt with.
                    journal.Mark(entry.Id, JournalState.Rejected, refused.Message);
                    blocked.Add(entry.EntityKey);
                }
                catch (Exception fault) when (fault is not OutOfMemoryException)
                {
                    // Any other failure sets the change aside with a shortened reason,
                    // and what comes after it on the same entity waits behind it.
                    journal.Mark(entry.Id, JournalState.Rejected, Short(fault.Message));
                    blocked.Add(entry.EntityKey);
                }
            }
        }
        finally
        {
            // Released on every path, including the early return when the connection drops.
            _gate.Release();
        }
    }

    // A fault report is read by the person standing in front of the screen, so the
    // technical parts are taken away and the rest is kept to at most 300 characters.
    private static string Short(string message)
    {
        // For example "Response holds an error: Stock too low. ErrorCode: 12" becomes "Stock too
        // low.".
        var s = message
            .Replace("Response holds an internal error: ", "")
            .Replace("Response holds an error: ", "");

        // What comes after a location in our own code is of no use in a report.
        var at = s.IndexOf(" at Qualara.", StringComparison.Ordinal);
        // Position 0 is left untouched, so a message that starts with the location is kept whole.
        s = at > 0 ? s[..at] : s;

        // The fault's own message ends at the full stop before its error code.
        var colon = s.IndexOf(". ErrorCode:", StringComparison.Ordinal);
        // The full stop is kept by cutting one character after the match start.
        s = colon > 0 ? s[..(colon + 1)] : s;

        // A message over 300 characters is cut at 300 and not trimmed, so the result can be 302
        // characters long.
        return s.Length <= 300 ? s.Trim() : s[..300] + " …";
    }

    /// <summary>
    /// Runs changes whenever the session check succeeds, and waits between rounds —
    /// shorter while changes of the signed-in user are waiting, and cut short when the
    /// connection comes back. Ends when <paramref name="cancellation"/> is cancelled.
    /// </summary>
    public async Task LoopAsync(TimeSpan interval, CancellationToken cancellation)
    {
        // Holds at most one release, so several reconnects while waiting wake the loop only once.
        using var wake = new SemaphoreSlim(0, 1);
        var wasOnline = session.IsOnline;

        void CheckWake()
        {
            var online = session.IsOnline;
            // Wakes only on the change from offline to online, not on every Changed event.
            if (online && !wasOnline && wake.CurrentCount == 0)
                wake.Release();
            wasOnline = online;
        }

        session.Changed += CheckWake;
        try
        {
            while (!cancellation.IsCancellationRequested)
            {
                // Changes are run only when the session check succeeds, which may itself update
                // IsOnline and raise Changed.
                if (await session.CheckAsync())
                    await RunAsync();

                // While new changes of the signed-in user are still waiting, the next
                // round comes after the retry interval instead of the normal one.
                var retry = journal.OpenEntries().Any(it =>
                    it.State == JournalState.Pending && it.BelongsTo(session.Login?.UserId));

                // Cancellation during the wait ends the loop quietly; a wake cuts the wait short
                // without ending it.
                try { await wake.WaitAsync(retry ? RetryInterval : interval, cancellation); }
                catch (OperationCanceledException) { return; }
            }
        }
        finally
        {
            // Unsubscribed on every exit so the session does not keep a handler pointing at the
            // disposed semaphore.
            session.Changed -= CheckWake;
        }
    }
}
