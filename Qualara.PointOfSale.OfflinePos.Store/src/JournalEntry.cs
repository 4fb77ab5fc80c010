namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>One change in the <see cref="ChangeJournal"/>: what it does, what it waits on, how far it got and whose it is.</summary>
public sealed record JournalEntry(
	Guid Id, string Kind, string EntityKey, string Description, string Payload, string Precondition,
	DateTimeOffset CreatedAt, JournalState State, string? Message, string? Result, int? UserId, string? UserName)
{
	/// <summary>Whether the change is the user's to send: it is theirs, or it was recorded with nobody's name on it.</summary>
	public bool BelongsTo(int? userId) => UserId is null || UserId == userId;
}

/// <summary>The signed-in user whose name goes on a change.</summary>
public sealed record JournalUser(int Id, string Name);
