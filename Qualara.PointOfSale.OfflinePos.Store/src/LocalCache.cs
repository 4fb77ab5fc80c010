/*
 * Keeps three SQLite tables in one file: fetched payloads by kind and key, named lists of keys
 * stored as JSON, and device settings. Each call opens and disposes its own connection through
 * Open, which first marks the UiStall, so a stalled UI thread can be traced back to a cache call.
 * Put and PutList stamp the local time in round-trip format, and Get and GetList parse it back
 * through Read. Both return null when no row exists.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Microsoft.Data.Sqlite;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// What was last fetched from Sapera, kept on the device for when it cannot be reached: payloads by kind and key,
/// lists of keys by name, and the device's own settings.
/// </summary>
public sealed class LocalCache
{
	private readonly string _connectionString;
	private readonly TimeProvider _time;
	private readonly UiStall _stall;

	public LocalCache(string path, TimeProvider time, UiStall stall)
	{
		_time = time;
		_stall = stall;
		_connectionString = new SqliteConnectionStringBuilder { DataSource = path }.ToString();
		// Creates any missing tables before any other call, so later statements can assume they
		// exist.
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = """
			CREATE TABLE IF NOT EXISTS payloads (kind TEXT NOT NULL, key TEXT NOT NULL, payload TEXT NOT NULL, fetched_at TEXT NOT NULL,
				PRIMARY KEY (kind, key));
			CREATE TABLE IF NOT EXISTS lists (name TEXT PRIMARY KEY, keys TEXT NOT NULL, fetched_at TEXT NOT NULL);
			CREATE TABLE IF NOT EXISTS settings (key TEXT PRIMARY KEY, value TEXT NOT NULL);
			""";
		command.ExecuteNonQuery();
	}

	/// <summary>
	/// Upserts the row, so a second Put for the same kind and key replaces both the payload and its
	/// fetched_at.
	/// </summary>
	public void Put(string kind, string key, string payload) => Execute("""
		INSERT INTO payloads (kind, key, payload, fetched_at) VALUES ($kind, $key, $value, $at)
		ON CONFLICT (kind, key) DO UPDATE SET payload = excluded.payload, fetched_at = excluded.fetched_at
		""", ("$kind", kind), ("$key", key), ("$value", payload), ("$at", _time.GetLocalNow().ToString("O")));

	/// <summary>
	/// The positional pattern matches only a non-null tuple, so a missing row gives null rather
	/// than an empty payload.
	/// </summary>
	public CachedPayload? Get(string kind, string key) =>
		Read("SELECT payload, fetched_at FROM payloads WHERE kind = $kind AND key = $key", ("$kind", kind), ("$key", key)) is var (payload, at)
			? new CachedPayload(payload, at)
			: null;

	public void PutList(string name, IReadOnlyList<string> keys) => Execute("""
		INSERT INTO lists (name, keys, fetched_at) VALUES ($name, $value, $at)
		ON CONFLICT (name) DO UPDATE SET keys = excluded.keys, fetched_at = excluded.fetched_at
		""", ("$name", name), ("$value", JsonSerializer.Serialize(keys)), ("$at", _time.GetLocalNow().ToString("O")));

	/// <summary>
	/// A stored JSON null deserializes to null and becomes an empty list, so only a missing row
	/// gives null.
	/// </summary>
	public CachedList? GetList(string name) =>
		Read("SELECT keys, fetched_at FROM lists WHERE name = $name", ("$name", name)) is var (keys, at)
			? new CachedList(JsonSerializer.Deserialize<List<string>>(keys) ?? [], at)
			: null;

	public string? GetSetting(string key)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT value FROM settings WHERE key = $key";
		command.Parameters.AddWithValue("$key", key);
		// ExecuteScalar gives null when no row matches, and the as-cast then returns null.
		return command.ExecuteScalar() as string;
	}

	/// <summary>Keeps the value under the key; null forgets the key.</summary>
	public void SetSetting(string key, string? value)
	{
		if (value is null)
			Execute("DELETE FROM settings WHERE key = $key", ("$key", key));
		else
			Execute("INSERT INTO settings (key, value) VALUES ($key, $value) ON CONFLICT (key) DO UPDATE SET value = excluded.value",
				("$key", key), ("$value", value));
	}

	private void Execute(string statement, params (string Name, string Value)[] parameters)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = statement;
		foreach (var (name, value) in parameters)
			command.Parameters.AddWithValue(name, value);
		command.ExecuteNonQuery();
	}

	private (string Text, DateTimeOffset FetchedAt)? Read(string statement, params (string Name, string Value)[] parameters)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = statement;
		foreach (var (name, value) in parameters)
			command.Parameters.AddWithValue(name, value);
		using var reader = command.ExecuteReader();
		// Reads only the first row. The text written with the "O" format parses back with its
		// offset intact.
		return reader.Read() ? (reader.GetString(0), DateTimeOffset.Parse(reader.GetString(1), CultureInfo.InvariantCulture)) : null;
	}

	/// <summary>
	/// The caller name is the member that calls Open, not its own caller. A Put is marked as
	/// "Execute", a Get as "Read" and the constructor as ".ctor". The file comes from Mark's own
	/// caller attribute, so it is LocalCache.cs.
	/// </summary>
	private SqliteConnection Open([CallerMemberName] string caller = "")
	{
		// The mark is set before opening, so a slow open is already attributed to this call.
		_stall.Mark(caller);
		var connection = new SqliteConnection(_connectionString);
		connection.Open();
		return connection;
	}
}
