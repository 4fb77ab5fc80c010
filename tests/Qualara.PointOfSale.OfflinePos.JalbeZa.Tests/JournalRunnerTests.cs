/*
 * Replays a change journal kept in a temporary SQLite file through handlers picked by each entry's
 * kind, and checks the state, message and result each entry ends with. Each test adds entries with
 * ChangeJournal.Add, runs the runner, and reads entries back through Outcome. The journal takes
 * its user from the mutable _user field through a lambda, so changing the field between Adds
 * records entries as another user's.
 */
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.JalbeZa.Tests;

public sealed class JournalRunnerTests : IDisposable
{
    /// <summary>
    /// Each test instance gets its own temporary folder, so journals don't carry over between
    /// tests.
    /// </summary>
    private readonly string _folder = Directory.CreateTempSubdirectory("jalbeza-tests").FullName;
    private JournalUser? _user = new(4, "Anna");
    private readonly ChangeJournal _journal;
    /// <summary>
    /// A session logged in from the start; these handlers never call the gateway, so its address is
    /// never reached.
    /// </summary>
    private readonly SaperaSession _session =
        Gateway.Session(new SaperaLogin("http://127.0.0.1:9", "acme", 4, "Anna", "T1", null, null, null, 7), out _);

    public JournalRunnerTests() =>
        _journal = new ChangeJournal(Path.Combine(_folder, "journal.db"), TimeProvider.System, new UiStall(TimeProvider.System), () => _user);

    /// <summary>Applies a change by calling <paramref name="apply"/>; the precondition holds unless it is "stale".</summary>
    private sealed class Handler(string kind, Func<JournalEntry, string?> apply) : IChangeHandler
    {
        /// <summary>
        /// Descriptions in the order ApplyAsync was called, used to check replay order and which
        /// entries were held back.
        /// </summary>
        public List<string> Seen { get; } = [];
        public string Kind => kind;

        /// <summary>
        /// Only the precondition string stale fails the check; any other value, the empty string
        /// included, passes.
        /// </summary>
        public Task<PreconditionCheck> CheckAsync(JournalEntry entry) =>
            Task.FromResult(entry.Precondition == "stale" ? PreconditionCheck.Changed("Ordren er ændret") : PreconditionCheck.Ok);

        public Task<string?> ApplyAsync(JournalEntry entry)
        {
            Seen.Add(entry.Description);
            return Task.FromResult(apply(entry));
        }
    }

    /// <summary>
    /// If the entry is not found the result is the default tuple, whose state is the enum's zero
    /// value.
    /// </summary>
    private (JournalState, string?, string?) Outcome(JournalEntry entry) =>
        _journal.Find(entry.Id) is { } it ? (it.State, it.Message, it.Result) : default;

    [Fact]
    public async Task Open_changes_are_replayed_in_order_through_their_handlers()
    {
        var handler = new Handler("order.note", it => "{\"echo\":\"" + it.Description + "\"}");
        var runner = new JournalRunner(_journal, _session, [handler]);
        var applied = 0;
        runner.Applied += () => applied++;
        var first = _journal.Add("order.note", "order:1", "a", "{}", "");
        // A non-empty precondition still passes the check, since it is not stale.
        var second = _journal.Add("order.note", "order:2", "b", "{}", "{\"version\":1}");
        // Same order as the first entry; Seen shows it is still applied after b, in the order the
        // entries were added.
        var third = _journal.Add("order.note", "order:1", "c", "{}", "");

        await runner.RunAsync();

        Assert.Equal(["a", "b", "c"], handler.Seen);
        // The handler's return value becomes the entry's Result, here the echo JSON for a, with no
        // message.
        Assert.Equal((JournalState.Sent, null, "{\"echo\":\"a\"}"), Outcome(first));
        Assert.Equal(JournalState.Sent, Outcome(third).Item1);
        Assert.Empty(_journal.OpenEntries());
        // Applied fires once per sent entry: three entries, three calls.
        Assert.Equal(3, applied);
    }

    [Fact]
    public async Task A_held_back_change_blocks_the_later_ones_on_its_entity_only()
    {
        var handler = new Handler("order.note", it => it.Payload switch
        {
            "refuse" => throw new ChangeRefusedException("Ordren er lukket"),
            "fail" => throw new InvalidOperationException("Response holds an error: Stock too low. ErrorCode: 12 at Qualara.X"),
            _ => null,
        });
        var runner = new JournalRunner(_journal, _session, [handler]);
        var stale = _journal.Add("order.note", "order:1", "stale", "{}", "stale");
        var afterStale = _journal.Add("order.note", "order:1", "after stale", "{}", "");
        var refused = _journal.Add("order.note", "order:2", "refused", "refuse", "");
        var failed = _journal.Add("order.note", "order:3", "failed", "fail", "");
        var unknown = _journal.Add("order.gone", "order:4", "unknown", "{}", "");
        // This entry on order 5 is recorded as another user's; it stays pending, and the current
        // user's later entry on order 5 waits behind it.
        _user = new JournalUser(5, "Bo");
        var others = _journal.Add("order.note", "order:5", "Bo's", "{}", "");
        _user = new JournalUser(4, "Anna");
        var afterOthers = _journal.Add("order.note", "order:5", "after Bo's", "{}", "");
        var free = _journal.Add("order.note", "order:6", "free", "{}", "");

        await runner.RunAsync();

        // Only entries that reached ApplyAsync appear: stale fails its check first, order.gone has
        // no handler, and the entries behind stale and behind the other user's entry are never
        // tried.
        Assert.Equal(["refused", "failed", "free"], handler.Seen);
        Assert.Equal((JournalState.Changed, "Ordren er ændret", null), Outcome(stale));
        Assert.Equal((JournalState.Rejected, "Ordren er lukket", null), Outcome(refused));
        // Of the failure text only the part between the error prefix and ErrorCode, Stock too
        // low., is kept as the message.
        Assert.Equal((JournalState.Rejected, "Stock too low.", null), Outcome(failed));
        // A kind with no registered handler is rejected without calling anything, and its message
        // names the kind.
        Assert.Equal((JournalState.Rejected, "Appen kender ikke ændringen 'order.gone'", null), Outcome(unknown));
        Assert.All([afterStale, others, afterOthers], it => Assert.Equal(JournalState.Pending, Outcome(it).Item1));
        Assert.Equal(JournalState.Sent, Outcome(free).Item1);

        // The next round still holds back what waits behind an open change.
        await runner.RunAsync();
        // The count stays at three: nothing already settled is applied again, and the held-back
        // entries stay held back.
        Assert.Equal(3, handler.Seen.Count);
    }

    [Fact]
    public async Task Going_offline_ends_the_round_and_nothing_runs_when_logged_out()
    {
        // Every apply throws OfflineException, which ends the round at the first entry.
        var handler = new Handler("order.note", _ => throw new OfflineException(new HttpRequestException("down")));
        var first = _journal.Add("order.note", "order:1", "a", "{}", "");
        _journal.Add("order.note", "order:2", "b", "{}", "");

        await new JournalRunner(_journal, _session, [handler]).RunAsync();
        Assert.Equal(["a"], handler.Seen);
        // The entry hit while offline stays pending, to be tried in a later round.
        Assert.Equal(JournalState.Pending, Outcome(first).Item1);

        // After logging out a fresh runner applies nothing, though both entries are still pending.
        _session.LogOut();
        await new JournalRunner(_journal, _session, [handler]).RunAsync();
        Assert.Single(handler.Seen);
    }

    public void Dispose()
    {
        // Clears pooled connections first, so none still holds the journal file open when the
        // folder is deleted.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        Directory.Delete(_folder, recursive: true);
    }
}
