using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Qualara.PointOfSale.Kernel.Signing;
using Microsoft.Data.Sqlite;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>The offline buffer: documents written here as the cashier works, sent to the backend when a connection is available.</summary>
public sealed class Outbox
{
	readonly String _connectionString;
	readonly TimeProvider _time;
	readonly UiStall _stall;

	public Outbox(String path, TimeProvider time, UiStall stall)
	{
		_time = time;
		_stall = stall;
		_connectionString = new SqliteConnectionStringBuilder { DataSource = path }.ToString();

		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = @"CREATE TABLE IF NOT EXISTS sales (
	id TEXT PRIMARY KEY,
	completed_at TEXT NOT NULL,
	payload TEXT NOT NULL,
	sent_at TEXT NULL);
CREATE TABLE IF NOT EXISTS payouts (
	id TEXT PRIMARY KEY,
	created_at TEXT NOT NULL,
	payload TEXT NOT NULL,
	sent_at TEXT NULL);
CREATE TABLE IF NOT EXISTS counters (
	name TEXT PRIMARY KEY,
	value INTEGER NOT NULL);
CREATE TABLE IF NOT EXISTS customers (
	local_id TEXT PRIMARY KEY,
	created_at TEXT NOT NULL,
	payload TEXT NOT NULL,
	sent_at TEXT NULL);
CREATE TABLE IF NOT EXISTS device_settings (
	key TEXT PRIMARY KEY,
	value TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS open_sales (
	slot TEXT PRIMARY KEY,
	payload TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS signed_transactions (
	identifier INTEGER PRIMARY KEY,
	document_kind TEXT NOT NULL,
	document_id TEXT NOT NULL,
	data TEXT NOT NULL,
	signature TEXT NOT NULL);";
		// An offline buffer can outlive the build that created it: add a column once, when it is missing.
		command.ExecuteNonQuery();
		using var columns = connection.CreateCommand();
		columns.CommandText = "SELECT COUNT(*) FROM pragma_table_info('customers') WHERE name = 'sapera_id'";
		// Zero means the column is absent, so the ALTER runs only once per file; without this
		// check a second start would fail on a duplicate column.
		if ((Int64) columns.ExecuteScalar()! == 0)
			using (var add = connection.CreateCommand())
			{
				add.CommandText = "ALTER TABLE customers ADD COLUMN sapera_id INTEGER NULL";
				add.ExecuteNonQuery();
			}
	}

	/// <summary>Raised right after a document is committed, for backends that send as they go.</summary>
	public event Action? Added;

	/// <summary>
	/// Records a document. When <paramref name="toSign"/> is given it is signed in the same transaction as
	/// the document, and the signature is folded into the payload by <paramref name="payload"/>.
	/// </summary>
	public SignedRecord? Add(String kind, Guid id, DateTimeOffset at, TransactionToSign? toSign, Func<SignedRecord?, String> payload)
	{
		var (table, idColumn, dateColumn) = Table(kind);
		using var connection = Open();
		using var transaction = connection.BeginTransaction();

		SignedRecord? signed = null;
		if (toSign is not null)
		{
			// The number and the link to the previous signature are taken in the same transaction as the document,
			// so a failed write leaves neither a gap in the counter nor a broken chain.
			var identifier = NextNumber(connection, transaction, toSign.IdentifierSeries);
			// Null when the table is empty, so the first signed transaction carries no previous
			// signature, which is also what the chain check expects for the first row.
			var previous = Scalar(connection, transaction, "SELECT signature FROM signed_transactions ORDER BY identifier DESC LIMIT 1") as String;
			// The description is built from the number and the previous signature before signing,
			// so the signature covers both and a reordered or removed row breaks the chain.
			var data = toSign.Describe(identifier, previous);
			signed = new SignedRecord(data, toSign.Signer.Sign(data));

			using var rememberSigned = connection.CreateCommand();
			rememberSigned.Transaction = transaction;
			rememberSigned.CommandText = "INSERT INTO signed_transactions VALUES ($identifier, $kind, $id, $data, $signature)";
			rememberSigned.Parameters.AddWithValue("$identifier", identifier);
			rememberSigned.Parameters.AddWithValue("$kind", kind);
			rememberSigned.Parameters.AddWithValue("$id", id.ToString());
			// The stored text is the JSON of the signed data; the chain check deserializes it back
			// to the same type and verifies against it, so the two must stay in step.
			rememberSigned.Parameters.AddWithValue("$data", JsonSerializer.Serialize(data));
			rememberSigned.Parameters.AddWithValue("$signature", signed.Signature);
			rememberSigned.ExecuteNonQuery();
		}

		using var command = connection.CreateCommand();
		command.Transaction = transaction;
		command.CommandText = $"INSERT INTO {table} ({idColumn}, {dateColumn}, payload) VALUES ($id, $at, $payload)";
		command.Parameters.AddWithValue("$id", id.ToString());
		command.Parameters.AddWithValue("$at", at.ToString("O"));
		// The payload is built only after signing, so it can embed the signature; if building it
		// throws, the transaction is not committed and the number and chain row are dropped too.
		command.Parameters.AddWithValue("$payload", payload(signed));
		command.ExecuteNonQuery();
		transaction.Commit();
		// Raised only after Commit, so a listener that reads the outbox sees the new document.
		Added?.Invoke();
		return signed;
	}

	/// <summary>All the signed transactions of this device, and the number of the first one that does not verify.</summary>
	public ChainVerification VerifySignedChain(ITransactionSigner signer)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT identifier, data, signature FROM signed_transactions ORDER BY identifier";
		using var reader = command.ExecuteReader();
		String? previous = null;
		var count = 0;
		while (reader.Read())
		{
			count++;
			var data = JsonSerializer.Deserialize<SignedTransactionData>(reader.GetString(1))!;
			// Each transaction must name the signature of the one before it and carry a signature that verifies.
			if (data.PreviousSignature != previous || !signer.Verify(data, reader.GetString(2)))
				return new ChainVerification(count, reader.GetInt64(0));
			previous = reader.GetString(2);
		}
		// A null identifier means every row verified; a count of 0 means there was nothing to
		// verify.
		return new ChainVerification(count, null);
	}

	/// <summary>The documents recorded since <paramref name="since"/>, sales and payouts apart, for the connected backend.</summary>
	public OutboxPayloads PayloadsSince(DateTimeOffset since)
	{
		using var connection = Open();
		return new OutboxPayloads(
			Payloads(connection, "sales", "completed_at", since),
			Payloads(connection, "payouts", "created_at", since));
	}
	static List<string> Payloads(SqliteConnection connection, string table, string column, DateTimeOffset since)
	{
		using var command = connection.CreateCommand();
		// Times are stored as round-trip ("O") text, so this comparison and ordering are textual;
		// they follow time order only while the stored values share one offset and format.
		command.CommandText = $"SELECT payload FROM {table} WHERE {column} >= $since ORDER BY {column}";
		command.Parameters.AddWithValue("$since", since.ToString("O"));
		using var reader = command.ExecuteReader();
		var payloads = new List<String>();
		while (reader.Read())
			payloads.Add(reader.GetString(0));
		return payloads;
	}

	static object? Scalar(SqliteConnection connection, SqliteTransaction transaction, string statement)
	{
		using var command = connection.CreateCommand();
		command.Transaction = transaction;
		command.CommandText = statement;
		return command.ExecuteScalar();
	}

	/// <summary>The document of the last completed sale, null when there is none.</summary>
	public String? LatestSalePayload()
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		// rowid breaks ties between sales with the same completion time, so the last one inserted
		// wins.
		command.CommandText = "SELECT payload FROM sales ORDER BY completed_at DESC, rowid DESC LIMIT 1";
		return command.ExecuteScalar() as String;
	}

	/// <summary>The completed sales of this device, newest first, with whether each was accepted by the backend.</summary>
	public IReadOnlyList<LocalSale> RecentSales(Int32 limit)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT id, completed_at, payload, sent_at FROM sales ORDER BY completed_at DESC, rowid DESC LIMIT $limit";
		command.Parameters.AddWithValue("$limit", limit);
		using var reader = command.ExecuteReader();
		var sales = new List<LocalSale>();
		while (reader.Read())
			sales.Add(new LocalSale(
				reader.GetString(0),
				DateTimeOffset.Parse(reader.GetString(1), CultureInfo.InvariantCulture),
				reader.GetString(2),
				!reader.IsDBNull(3)));
		return sales;
	}

	/// <summary>The documents stored locally and still not accepted by the backend. Zero means the outbox is empty.</summary>
	public Int64 CountUnsent()
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		// Customers count here too, though PayloadsSince returns only sales and payouts.
		command.CommandText = @"SELECT (SELECT COUNT(*) FROM sales WHERE sent_at IS NULL)
	+ (SELECT COUNT(*) FROM payouts WHERE sent_at IS NULL)
	+ (SELECT COUNT(*) FROM customers WHERE sent_at IS NULL)";
		return (Int64) command.ExecuteScalar()!;
	}

	/// <summary>The documents of one kind that the backend has not accepted, oldest first.</summary>
	public IReadOnlyList<UnsentDocument> Unsent(string kind, Int32 limit = 200)
	{
		var (table, idColumn, dateColumn) = Table(kind);
		using var connection = Open();
		using var command = connection.CreateCommand();
		// Oldest first by the stored text, so a backlog is sent in the order it was recorded, at
		// most limit rows per call.
		command.CommandText = $"SELECT {idColumn}, payload FROM {table} WHERE sent_at IS NULL ORDER BY {dateColumn} LIMIT $limit";
		command.Parameters.AddWithValue("$limit", limit);
		using var reader = command.ExecuteReader();
		var documents = new List<UnsentDocument>();
		while (reader.Read())
			documents.Add(new UnsentDocument(reader.GetString(0), reader.GetString(1)));
		return documents;
	}

	/// <summary>Records the documents the backend has accepted, by id.</summary>
	public void MarkSent(string kind, IReadOnlyCollection<string> ids)
	{
		// Returns before opening a connection, so an empty batch leaves no stall mark and no empty
		// transaction.
		if (ids.Count == 0)
			return;
		var (table, idColumn, _) = Table(kind);
		using var connection = Open();
		using var transaction = connection.BeginTransaction();
		using var command = connection.CreateCommand();
		command.Transaction = transaction;
		// Ids that match no row update nothing and raise no error; an id sent twice just gets a
		// newer time.
		command.CommandText = $"UPDATE {table} SET sent_at = $at WHERE {idColumn} = $id";
		// All ids in one call share one time, and they are committed together or not at all.
		command.Parameters.AddWithValue("$at", this._time.GetLocalNow().ToString("O"));
		// One command with a reused parameter is run once per id rather than building a statement
		// each time.
		var idParameter = command.Parameters.Add("$id", SqliteType.Text);
		foreach (var id in ids)
		{
			idParameter.Value = id;
			command.ExecuteNonQuery();
		}
		transaction.Commit();
	}

	/// <summary>
	/// Table and column names are put into SQL text directly, so they come only from this fixed
	/// map; any other kind throws before a connection is opened.
	/// </summary>
	static (string Table, string IdColumn, string DateColumn) Table(string kind) => kind switch
	{
		"sales" => ("sales", "id", "completed_at"),
		"payouts" => ("payouts", "id", "created_at"),
		"customers" => ("customers", "local_id", "created_at"),
		_ => throw new ArgumentOutOfRangeException(nameof(kind))
	};

	SqliteConnection Open([CallerMemberName] String caller = "")
	{
		// Every connection is marked with the name of the calling member, through
		// CallerMemberName.
		this._stall.Mark(caller);
		var connection = new SqliteConnection(this._connectionString);
		connection.Open();
		return connection;
	}

	/// <summary>Keeps a card created offline so it is on file by the next sale.</summary>
	public void AddCustomer(CustomerInfo customer)
	{
		using var connection = this.Open();
		using var command = connection.CreateCommand();
		// A customer is inserted with no sapera_id; LinkCustomers fills it in later. A LocalId
		// that is already stored makes the insert fail on the primary key.
		command.CommandText = "INSERT INTO customers (local_id, created_at, payload) VALUES ($id, $at, $payload)";
		command.Parameters.AddWithValue("$id", customer.LocalId.ToString());
		command.Parameters.AddWithValue("$at", this._time.GetLocalNow().ToString("O"));
		command.Parameters.AddWithValue("$payload", JsonSerializer.Serialize(customer));
		command.ExecuteNonQuery();
	}

	/// <summary>All the customers of this device.</summary>
	public IReadOnlyList<LocalCustomer> LoadLocalCustomers()
	{
		using var connection = this.Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT payload, sapera_id FROM customers ORDER BY created_at DESC";
		using var reader = command.ExecuteReader();
		var customers = new List<LocalCustomer>();
		while (reader.Read())
		{
			// What the cashier saw and the id the backend gave, when there is one.
			if (JsonSerializer.Deserialize<CustomerInfo>(reader.GetString(0)) is { } customer)
				customers.Add(new LocalCustomer(customer, reader.IsDBNull(1) ? null : reader.GetInt32(1)));
		}
		return customers;
	}

	/// <summary>Whether some customers of this device were sent but have no id in the backend.</summary>
	public Boolean HasUnlinkedCustomers()
	{
		using var connection = this.Open();
		using var command = connection.CreateCommand();
		// Sent but with no backend id: the backend took the card, but it has not been matched yet.
		command.CommandText = "SELECT COUNT(*) FROM customers WHERE sent_at IS NOT NULL AND sapera_id IS NULL";
		return (Int64) command.ExecuteScalar()! > 0;
	}

	/// <summary>Forgets the backend ids, before the customers are matched to the backend again.</summary>
	public void ResetCustomerLinks()
	{
		using var connection = this.Open();
		using var command = connection.CreateCommand();
		// Clears every link at once; until LinkCustomers runs again, HasUnlinkedCustomers is true
		// for every customer that was sent.
		command.CommandText = "UPDATE customers SET sapera_id = NULL";
		command.ExecuteNonQuery();
	}

	/// <summary>Records the backend id of the customers matched by their document id.</summary>
	public void LinkCustomers(IEnumerable<(Guid LocalId, Int32 SaperaId)> links)
	{
		using var connection = this.Open();
		using var transaction = connection.BeginTransaction();
		foreach (var (localId, saperaId) in links)
		{
			using var command = connection.CreateCommand();
			command.Transaction = transaction;
			// Rows already holding the same id are left untouched; a local id that is not stored
			// is ignored.
			command.CommandText = "UPDATE customers SET sapera_id = $sapera WHERE local_id = $id AND (sapera_id IS NULL OR sapera_id <> $sapera)";
			command.Parameters.AddWithValue("$sapera", saperaId);
			command.Parameters.AddWithValue("$id", localId.ToString());
			command.ExecuteNonQuery();
		}
		transaction.Commit();
	}

	/// <summary>Keeps the sales that are waiting, so they are there when the till is turned off and on again.</summary>
	public void SaveOpenSales(IReadOnlyDictionary<string, string> payloadsBySlot)
	{
		using var connection = this.Open();
		using var transaction = connection.BeginTransaction();
		using (var clear = connection.CreateCommand())
		{
			clear.Transaction = transaction;
			// The table is replaced as a whole: a slot left out of the dictionary is removed. An
			// empty dictionary clears all open sales.
			clear.CommandText = "DELETE FROM open_sales";
			clear.ExecuteNonQuery();
		}
		using var command = connection.CreateCommand();
		command.Transaction = transaction;
		command.CommandText = "INSERT INTO open_sales (slot, payload) VALUES ($slot, $payload)";
		var slot = command.Parameters.Add("$slot", SqliteType.Text);
		var payload = command.Parameters.Add("$payload", SqliteType.Text);
		foreach (var (openSlot, openPayload) in payloadsBySlot)
		{
			slot.Value = openSlot;
			payload.Value = openPayload;
			command.ExecuteNonQuery();
		}
		// Delete and inserts commit together, so a failure keeps the previous set rather than an
		// empty one.
		transaction.Commit();
	}

	/// <summary>The value kept on this device under the key, null when there is none.</summary>
	public String? GetSetting(String key)
	{
		using var connection = this.Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT value FROM device_settings WHERE key = $key";
		command.Parameters.AddWithValue("$key", key);
		return command.ExecuteScalar() as String;
	}

	/// <summary>Keeps the value on this device under the key, forgets the key when the value is null.</summary>
	public void SetSetting(String key, String? value)
	{
		using var connection = this.Open();
		using var command = connection.CreateCommand();
		command.CommandText = value is null
			? "DELETE FROM device_settings WHERE key = $key"
			: "INSERT INTO device_settings (key, value) VALUES ($key, $value) ON CONFLICT (key) DO UPDATE SET value = excluded.value";
		command.Parameters.AddWithValue("$key", key);
		if (value is not null)
			command.Parameters.AddWithValue("$value", value);
		command.ExecuteNonQuery();
	}

	/// <summary>The sales that were waiting when the till was last turned off, by slot.</summary>
	public IReadOnlyDictionary<string, string> LoadOpenSales()
	{
		using var connection = this.Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT slot, payload FROM open_sales";
		using var reader = command.ExecuteReader();
		var payloadsBySlot = new Dictionary<String, String>();
		// Slot is the primary key, so each key is read once and the indexer never overwrites.
		while (reader.Read())
			payloadsBySlot[reader.GetString(0)] = reader.GetString(1);
		return payloadsBySlot;
	}

	/// <summary>The number of the last use of the series, 0 when it was never used.</summary>
	public Int64 CurrentNumber(String series)
	{
		using var connection = this.Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT value FROM counters WHERE name = $name";
		command.Parameters.AddWithValue("$name", series);
		// A missing row gives 0; NextNumber then starts the series at 1.
		return command.ExecuteScalar() is Int64 value ? value : 0L;
	}

	/// <summary>The next number of the series, counted only when it is used.</summary>
	public Int64 NextNumber(String series)
	{
		using var connection = this.Open();
		return NextNumber(connection, null, series);
	}

	/// <summary>The next number of the series, in the transaction when one is given.</summary>
	private static Int64 NextNumber(SqliteConnection connection, SqliteTransaction? transaction, String series)
	{
		using var command = connection.CreateCommand();
		command.Transaction = transaction;
		// The first use inserts 1; each later use adds one. RETURNING gives the new value in the
		// same statement, so no separate read can see another increment in between. For example,
		// with a stored value of 7 this returns 8.
		command.CommandText = @"INSERT INTO counters (name, value) VALUES ($name, 1)
ON CONFLICT (name) DO UPDATE SET value = value + 1
RETURNING value";
		command.Parameters.AddWithValue("$name", series);
		return (Int64) command.ExecuteScalar()!;
	}
}

public sealed record OutboxPayloads(IReadOnlyList<String> Sales, IReadOnlyList<String> Payouts);
