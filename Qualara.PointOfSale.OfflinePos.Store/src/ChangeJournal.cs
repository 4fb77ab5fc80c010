using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using Microsoft.Data.Sqlite;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// Every change made while Sapera was unreachable, in the order it was made, until it can be sent. A row stays after the
/// change has been sent, so what happened can still be seen later.
/// </summary>
public sealed class ChangeJournal
{
	private readonly string _connectionString;
	private readonly TimeProvider _time;
	private readonly UiStall _stall;
	private readonly Func<JournalUser?> _currentUser;

	/// <summary>Whoever is logged in now puts their name on what they change.</summary>
	public JournalUser? CurrentUser => _currentUser();

	public ChangeJournal(string path, TimeProvider time, UiStall stall, Func<JournalUser?>? currentUser = null)
	{
		_time = time;
		_stall = stall;
		_currentUser = currentUser ?? (() => null);
		_connectionString = new SqliteConnectionStringBuilder { DataSource = path }.ToString();
		using var db = Open();
		using var table = db.CreateCommand();
		table.CommandText = """
			CREATE TABLE IF NOT EXISTS journal (
				id TEXT PRIMARY KEY, seq INTEGER NOT NULL, kind TEXT NOT NULL, entity_key TEXT NOT NULL, description TEXT NOT NULL,
				payload TEXT NOT NULL, precondition TEXT NOT NULL, created_at TEXT NOT NULL, state INTEGER NOT NULL,
				message TEXT NULL, result TEXT NULL, done_at TEXT NULL);
			CREATE INDEX IF NOT EXISTS journal_open ON journal (state, seq);
			""";
		table.ExecuteNonQuery();
		// Added with a newer version of this file. A database made by an older one has the table above without them.
		table.CommandText = "SELECT COUNT(*) FROM pragma_table_info('journal') WHERE name = 'user_id'";
		// ExecuteScalar returns the count as a long, so it is unboxed as long; checking only
		// user_id assumes the two columns are always added together, as the next statement does.
		if ((long)table.ExecuteScalar()! == 0L)
		{
			// Both columns are nullable, so rows written before they existed read back with no
			// user rather than failing.
			table.CommandText = "ALTER TABLE journal ADD COLUMN user_id INTEGER NULL; ALTER TABLE journal ADD COLUMN user_name TEXT NULL;";
			table.ExecuteNonQuery();
		}
	}

	/// <summary>Fires when the journal has been written to.</summary>
	public event Action? Changed;

	/// <summary>Adds a change at the end, to be sent as soon as Sapera is reachable.</summary>
	public JournalEntry Add(string kind, string entityKey, string description, string payload, string precondition)
	{
		var user = _currentUser();
		var entry = new JournalEntry(Guid.NewGuid(), kind, entityKey, description, payload, precondition,
			_time.GetLocalNow(), JournalState.Pending, null, null, user?.Id, user?.Name);
		using (var db = Open())
		using (var command = db.CreateCommand())
		{
			// The next seq is computed inside the insert itself, so order follows the order of
			// inserts. On an empty table it starts at 1.
			command.CommandText =
				"""
				INSERT INTO journal (id, seq, kind, entity_key, description, payload, precondition, created_at, state, user_id, user_name)
				VALUES ($id, (SELECT COALESCE(MAX(seq), 0) + 1 FROM journal), $kind, $key, $description, $payload, $precondition, $at, 0, $user, $userName)
				""";
			// A null id or name is stored as SQL NULL; passing null itself would leave the
			// parameter without a value.
			command.Parameters.AddWithValue("$user", (object?)user?.Id ?? DBNull.Value);
			command.Parameters.AddWithValue("$userName", (object?)user?.Name ?? DBNull.Value);
			command.Parameters.AddWithValue("$id", entry.Id.ToString());
			command.Parameters.AddWithValue("$kind", kind);
			command.Parameters.AddWithValue("$key", entityKey);
			command.Parameters.AddWithValue("$description", description);
			command.Parameters.AddWithValue("$payload", payload);
			command.Parameters.AddWithValue("$precondition", precondition);
			// Round-trip format keeps the offset, which Query reads back with
			// DateTimeOffset.Parse.
			command.Parameters.AddWithValue("$at", entry.CreatedAt.ToString("O"));
			command.ExecuteNonQuery();
		}

		// Raised only after the connection is disposed, so a handler that reads the journal sees
		// the new row.
		Changed?.Invoke();
		return entry;
	}

	/// <summary>The changes still to be sent, in order. The front of this list is the next one.</summary>
	public IReadOnlyList<JournalEntry> OpenEntries() => Query("WHERE state IN (0, 2, 3) ORDER BY seq");

	/// <summary>One change by its Id, wherever it is now. Null if there is no such change.</summary>
	public JournalEntry? Find(Guid id)
	{
		// id is the primary key, so there is at most one row; no row gives null.
		var rows = Query("WHERE id = $id", ("$id", id.ToString()));
		return rows.Count == 1 ? rows[0] : null;
	}

	/// <summary>Every change recorded, newest first, sent or not.</summary>
	public IReadOnlyList<JournalEntry> Recent(int count) => Query($"ORDER BY seq DESC LIMIT {count}");

	/// <summary>The changes still to be sent for one entity, in order.</summary>
	public IReadOnlyList<JournalEntry> OpenFor(string entityKey) =>
		Query("WHERE state IN (0, 2, 3) AND entity_key = $key ORDER BY seq", ("$key", entityKey));

	/// <summary>Records the outcome of an attempt to send a change.</summary>
	public void Mark(Guid id, JournalState state, string? message, string? result = null)
	{
		using (var db = Open())
		using (var command = db.CreateCommand())
		{
			// Unlike Update, TakeOver and Retry, this has no state filter, so it also rewrites a
			// change that was already marked. done_at is stamped on every call, whatever the new
			// state.
			command.CommandText = "UPDATE journal SET state = $state, message = $message, result = $result, done_at = $at WHERE id = $id";
			command.Parameters.AddWithValue("$state", (int)state);
			command.Parameters.AddWithValue("$message", (object?)message ?? DBNull.Value);
			command.Parameters.AddWithValue("$result", (object?)result ?? DBNull.Value);
			command.Parameters.AddWithValue("$at", _time.GetLocalNow().ToString("O"));
			command.Parameters.AddWithValue("$id", id.ToString());
			command.ExecuteNonQuery();
		}

		Changed?.Invoke();
	}

	/// <summary>Replaces the payload of a change that has not been sent yet, and its description when one is given.</summary>
	public void Update(Guid id, string payload, string? description = null)
	{
		// Read once, before the connection opens, so id and name come from the same user.
		var user = _currentUser();
		using (var db = Open())
		using (var command = db.CreateCommand())
		{
			// Whoever is logged in now is the one recorded; with nobody logged in the change keeps the name it had.
			// TakeOver is for the other case, an attended handover where whoever is logged in is not the one the change belongs to.
			command.CommandText =
				"""
				UPDATE journal SET payload = $payload, description = COALESCE($description, description),
					user_id = COALESCE($user, user_id), user_name = COALESCE($userName, user_name)
				WHERE id = $id AND state IN (0, 2, 3)
				""";
			command.Parameters.AddWithValue("$payload", payload);
			command.Parameters.AddWithValue("$description", (object?)description ?? DBNull.Value);
			command.Parameters.AddWithValue("$user", (object?)user?.Id ?? DBNull.Value);
			command.Parameters.AddWithValue("$userName", (object?)user?.Name ?? DBNull.Value);
			command.Parameters.AddWithValue("$id", id.ToString());
			command.ExecuteNonQuery();
		}

		Changed?.Invoke();
	}

	/// <summary>A change still to be sent passes to whoever is logged in now, with a note added to its description. Does nothing to a change that has been sent.</summary>
	public void TakeOver(Guid id, string note)
	{
		// Unlike Update, this refuses to run with nobody logged in instead of keeping the old
		// name.
		var user = _currentUser() ?? throw new InvalidOperationException("Nobody is logged in to take the change over");
		using (var db = Open())
		using (var command = db.CreateCommand())
		{
			// Only changes not yet sent (states 0, 2, 3) are touched; for any other id the update
			// matches no row, but Changed still fires.
			command.CommandText =
				"""
				UPDATE journal SET user_id = $user, user_name = $userName, description = description || ' (' || $note || ')'
				WHERE id = $id AND state IN (0, 2, 3)
				""";
			command.Parameters.AddWithValue("$user", user.Id);
			command.Parameters.AddWithValue("$userName", user.Name);
			command.Parameters.AddWithValue("$note", note);
			command.Parameters.AddWithValue("$id", id.ToString());
			command.ExecuteNonQuery();
		}

		Changed?.Invoke();
	}

	/// <summary>Puts a change that is held back to waiting again, for when the cause has been corrected. <paramref name="ignorePrecondition"/> skips what it was waiting on as well.</summary>
	public void Retry(Guid id, bool ignorePrecondition)
	{
		using (var db = Open())
		using (var command = db.CreateCommand())
		{
			// Only the held-back states 2 and 3 go back to 0; a change that is already waiting or
			// finished is left alone. Clearing precondition to '' rather than NULL keeps the NOT
			// NULL column valid.
			command.CommandText = ignorePrecondition
				? "UPDATE journal SET state = 0, message = NULL, precondition = '' WHERE id = $id AND state IN (2, 3)"
				: "UPDATE journal SET state = 0, message = NULL WHERE id = $id AND state IN (2, 3)";
			command.Parameters.AddWithValue("$id", id.ToString());
			command.ExecuteNonQuery();
		}

		Changed?.Invoke();
	}

	/// <summary>How many open changes there are in each state.</summary>
	public JournalCounts Counts()
	{
		using var db = Open();
		using var command = db.CreateCommand();
		// SUM of a comparison counts the rows where it is true; COALESCE turns the NULL of an
		// empty table into 0. Rows in any other state are counted in none of the three.
		command.CommandText = "SELECT COALESCE(SUM(state = 0), 0), COALESCE(SUM(state = 2), 0), COALESCE(SUM(state = 3), 0) FROM journal";
		using var reader = command.ExecuteReader();
		reader.Read();
		return new JournalCounts(reader.GetInt32(0), reader.GetInt32(1), reader.GetInt32(2));
	}

	/// <summary>Reads the changes the clause selects, one row per change. The value of each parameter is bound.</summary>
	private List<JournalEntry> Query(string where, params (string Name, object Value)[] parameters)
	{
		using var db = Open();
		using var command = db.CreateCommand();
		// The clause is pasted into the SQL text, so callers pass only fixed text or numbers and
		// bind every value as a parameter.
		command.CommandText =
			$"SELECT id, kind, entity_key, description, payload, precondition, created_at, state, message, result, user_id, user_name FROM journal {where}";
		foreach (var (name, value) in parameters)
		{
			command.Parameters.AddWithValue(name, value);
		}

		using var reader = command.ExecuteReader();
		var rows = new List<JournalEntry>();
		while (reader.Read())
		{
			rows.Add(new JournalEntry(
				Id: Guid.Parse(reader.GetString(0)),
				Kind: reader.GetString(1),
				EntityKey: reader.GetString(2),
				Description: reader.GetString(3),
				Payload: reader.GetString(4),
				Precondition: reader.GetString(5),
				CreatedAt: DateTimeOffset.Parse(reader.GetString(6), CultureInfo.InvariantCulture),
				State: (JournalState)reader.GetInt32(7),
				Message: reader.IsDBNull(8) ? null : reader.GetString(8),
				Result: reader.IsDBNull(9) ? null : reader.GetString(9),
				UserId: reader.IsDBNull(10) ? null : reader.GetInt32(10),
				UserName: reader.IsDBNull(11) ? null : reader.GetString(11)));
		}

		return rows;
	}

	private SqliteConnection Open([CallerMemberName] string caller = "")
	{
		// Every open is reported under the name of the public method that called it, since
		// CallerMemberName fills in the caller.
		_stall.Mark(caller);
		var db = new SqliteConnection(_connectionString);
		db.Open();
		return db;
	}
}
