/*
 * Tests the change journal, a SQLite-backed list of edits that stay open until they are marked
 * sent. Some reads go through a second journal instance on the same file, so they see stored state
 * rather than memory. The current user comes from a delegate over the mutable _user field.
 * Reassigning that field changes who the journal records. Setting it to null is how the second
 * test reaches the no-user failure.
 */
namespace Qualara.PointOfSale.OfflinePos.Store.Tests;

public sealed class ChangeJournalTests : IDisposable
{
    private readonly TestFiles _files = new();
    /// <summary>
    /// The lambda in Journal() reads this field each time it is invoked, so a later assignment is
    /// what the journal gets the next time it asks for a user.
    /// </summary>
    private JournalUser? _user = new(4, "Anna");

    private ChangeJournal Journal() =>
        new(_files.PathOf("journal.db"), TimeProvider.System, new UiStall(TimeProvider.System), () => _user);

    [Fact]
    public void Order_change_is_journaled_under_its_user_until_sent()
    {
        var journal = Journal();
        var changed = 0;
        journal.Changed += () => changed++;

        var entry = journal.Add("salesorder.edit", "salesorder:12", "Ordre 12", "{\"lines\":[]}", "{\"version\":3}");

        // A fresh instance over the same file finds the entry, so Add must have stored it.
        var open = Assert.Single(Journal().OpenFor("salesorder:12"));
        Assert.Equal((entry.Id, JournalState.Pending, 4, "Anna", "{\"version\":3}"), (open.Id, open.State, open.UserId, open.UserName, open.Precondition));
        Assert.True(open.BelongsTo(4));
        Assert.False(open.BelongsTo(5));
        journal.Mark(entry.Id, JournalState.Sent, null, "{\"id\":12}");
        Assert.Empty(journal.OpenEntries());
        Assert.Equal((JournalState.Sent, "{\"id\":12}"), (journal.Find(entry.Id)!.State, journal.Find(entry.Id)!.Result));
        // Add and Mark are expected to raise the event once each; the reads between them raise
        // none.
        Assert.Equal(2, changed);
    }

    [Fact]
    public void Held_back_change_is_counted_retried_and_taken_over()
    {
        var journal = Journal();
        var first = journal.Add("salesorder.edit", "salesorder:12", "Ordre 12", "{}", "{\"version\":3}");
        var second = journal.Add("salesorder.edit", "salesorder:12", "Ordre 12", "{}", "");
        journal.Mark(first.Id, JournalState.Changed, "Ordren er ændret");
        journal.Mark(second.Id, JournalState.Rejected, "Afvist");
        Assert.Equal(new JournalCounts(0, 1, 1), journal.Counts());
        // Both held-back states still count as open, and OpenEntries lists them in the order they
        // were added.
        Assert.Equal([first.Id, second.Id], journal.OpenEntries().Select(it => it.Id));

        // Retrying with ignorePrecondition returns the entry to Pending and clears its
        // precondition, which reads back as an empty string.
        journal.Retry(first.Id, ignorePrecondition: true);
        _user = new JournalUser(5, "Bo");
        // Taking over records the user that is current now, id 5, and appends the reason in
        // parentheses to the description.
        journal.TakeOver(first.Id, "overtaget");

        var retried = journal.Find(first.Id)!;
        Assert.Equal((JournalState.Pending, null, "", 5, "Ordre 12 (overtaget)"),
            (retried.State, retried.Message, retried.Precondition, retried.UserId, retried.Description));
        // A sent change is no longer open, so it cannot be retried or taken over.
        journal.Mark(second.Id, JournalState.Sent, null);
        journal.Retry(second.Id, ignorePrecondition: false);
        Assert.Equal(JournalState.Sent, journal.Find(second.Id)!.State);
        // With no current user there is no one to hand the entry to, so TakeOver throws.
        _user = null;
        Assert.Throws<InvalidOperationException>(() => journal.TakeOver(first.Id, "x"));
    }

    public void Dispose() => _files.Dispose();
}
