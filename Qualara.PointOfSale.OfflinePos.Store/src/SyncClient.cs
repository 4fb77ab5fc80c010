using System.Data.Common;
using System.Globalization;
using System.IO.Compression;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.Data.Sqlite;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>Talks to the Sapera sync server: fetches snapshots &amp; changesets and uploads the outbox.</summary>
public sealed class SyncClient(HttpClient http, int storeId, string snapshotPath, Outbox outbox, ChangeApplier changes, TimeProvider time)
{
    /// <summary>Matches the server's current schema. A differing snapshot is unusable.</summary>
    public const int SchemaVersion = 20;

    public async Task<bool> PingAsync(CancellationToken cancellation)
    {
        try
        {
            // The three-second limit is linked to the caller's token, so either one cancels the
            // ping.
            using var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellation);
            timeout.CancelAfter(TimeSpan.FromSeconds(3));
            using var response = await http.GetAsync("api/ping", timeout.Token);
            return response.IsSuccessStatusCode;
        }
        catch (Exception exception) when (exception is HttpRequestException or TaskCanceledException)
        {
            return false;
        }
    }

    /// <summary>Whether a snapshot exists and is usable without network.</summary>
    public bool HasUsableSnapshot()
    {
        // The snapshot is usable only when its meta table holds exactly the current schema
        // version; a missing table or key yields null and so fails the check.
        return File.Exists(snapshotPath) && ReadMeta(snapshotPath, "schema_version") == SchemaVersion.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>When the snapshot was last built, or <c>null</c>.</summary>
    public DateTimeOffset? SnapshotBuiltAt()
    {
        if (File.Exists(snapshotPath) && ReadMeta(snapshotPath, "built_at") is { Length: > 0 } built) return DateTimeOffset.Parse(built, CultureInfo.InvariantCulture);
        return null;
    }

    /// <summary>Downloads the full snapshot, replacing the local one only once the download completes.</summary>
    public async Task DownloadSnapshotAsync(CancellationToken cancellation)
    {
        var temporary = snapshotPath + ".download";
        await DownloadAsync($"api/stores/{storeId}/snapshot", temporary, cancellation);
        // The version is checked on the temporary file, so an incompatible download is rejected
        // while the existing snapshot stays untouched.
        if (ReadMeta(temporary, "schema_version") != SchemaVersion.ToString(CultureInfo.InvariantCulture))
            throw new InvalidOperationException(Texts.L("Sync-serveren har en anden version end appen. Opdatér sync-serveren (eller appen), og prøv igen."));
        // A snapshot must be one self-contained file (ADR 0011): finish this
        // snapshot's write-ahead log before swapping the file into place.
        changes.UseWriteAheadLog(temporary);
        // Pooled connections to the old snapshot must be released before its sidecar files are
        // deleted and the file is replaced; a pooled handle could keep them open or locked.
        SqliteConnection.ClearAllPools();
        // The old snapshot's write-ahead log and shared-memory files belong to the file being
        // replaced; left in place, they would be read alongside the new file.
        File.Delete(snapshotPath + "-wal");
        File.Delete(snapshotPath + "-shm");
        // The move happens only after the schema check has passed, so a failed or mismatched
        // download never touches the current snapshot.
        File.Move(temporary, snapshotPath, overwrite: true);
    }

    /// <summary>Brings the local snapshot up to date by applying the changes since it was built.</summary>
    /// <remarks>
    /// Asks only for what lies in the retention window. A store offline longer
    /// than that is answered with 410, and is then brought back in line with
    /// one full snapshot instead.
    /// </remarks>
    public async Task<ChangeSummary> ApplyChangesAsync(CancellationToken cancellation)
    {
        var built = SnapshotBuiltAt() ?? throw new InvalidOperationException("No snapshot to apply changes to");
        var temporary = snapshotPath + ".changes";
        try
        {
            // The "O" round-trip format keeps the offset and fractional seconds, and escaping
            // keeps the "+" of an offset from being read as a space in the query.
            await DownloadAsync($"api/stores/{storeId}/changes?since={Uri.EscapeDataString(built.ToString("O"))}", temporary, cancellation);
        }
        catch (HttpRequestException requestException) when (requestException.StatusCode == HttpStatusCode.Gone)
        {
            // 410 means the requested changes are no longer available; a full snapshot replaces
            // the local copy and customer links are reset so they are fetched again against the
            // new data.
            await DownloadSnapshotAsync(cancellation);
            outbox.ResetCustomerLinks();
            // All counts are zero because nothing was applied incrementally; ServerReset marks the
            // 410 path apart from a plain schema-mismatch replacement.
            return new ChangeSummary(0, 0, 0, 0, time.GetLocalNow(), Replaced: true){ServerReset = true};
        }
        try
        {
            // Changes built for another schema cannot be applied; the snapshot is replaced instead.
            if (ReadMeta(temporary, "schema_version") != SchemaVersion.ToString(CultureInfo.InvariantCulture))
            {
                await DownloadSnapshotAsync(cancellation);
                return new ChangeSummary(0, 0, 0, 0, time.GetLocalNow(), Replaced: true);
            }

            return changes.Apply(snapshotPath, temporary);
        }
        finally
        {
            // The changes file is removed whether applying succeeded, threw or was skipped for a
            // full download, so a stale file never lingers for the next run.
            File.Delete(temporary);
        }
    }

    private static readonly string[] Kinds = ["customers", "sales", "payouts"];

    /// <summary>Asked for before every upload: <c>null</c> when nobody is signed in.</summary>
    public Func<Task<string?>>? UserToken { get; set; }

    /// <summary>Sends up to 200 un-sent sales, payouts and customers each in one request.</summary>
    /// <returns>How many documents the server accepted.</returns>
    public async Task<int> UploadOutboxAsync(CancellationToken cancellation)
    {
        // Up to 200 documents are taken per kind, so one request carries at most 600.
        var batch = Kinds.ToDictionary(it => it, it => outbox.Unsent(it, 200));
        var user = UserToken is null ? null : await UserToken();
        // A signed-in user still sends an empty batch, so the token reaches the server even with
        // nothing to upload.
        if (batch.Values.All(it => it.Count == 0) && user is null) return 0;

        using var request = new HttpRequestMessage(HttpMethod.Post, $"api/stores/{storeId}/outbox")
        {
            Content = JsonContent.Create(new Upload(ToDocuments(batch["sales"]), ToDocuments(batch["payouts"]), ToDocuments(batch["customers"])))
        };
        if (user is not null) request.Headers.Add("X-Sapera-User-Token", user);
        using var response = await http.SendAsync(request, cancellation);
        // Conflict and the login challenge are checked before EnsureSuccessStatusCode so they
        // surface as their own exceptions instead of a generic HTTP error.
        await EnsureStoreKnownAsync(response, cancellation);
        response.EnsureSuccessStatusCode();
        var receipt = await response.Content.ReadFromJsonAsync<Receipt>(cancellation)
                      ?? throw new InvalidOperationException("The server sent no receipt for the outbox");

        // Only the ids the server lists in its receipt are marked sent; documents it left out stay
        // unsent and are offered again in the next batch.
        outbox.MarkSent("customers", receipt.Customers);
        outbox.MarkSent("sales", receipt.Sales);
        outbox.MarkSent("payouts", receipt.Payouts);
        return receipt.Customers.Count + receipt.Sales.Count + receipt.Payouts.Count;
    }

    private static List<Document> ToDocuments(IReadOnlyList<UnsentDocument> rows) =>
        rows.Select(it => new Document(it.Id, it.Payload)).ToList();

    private sealed record Upload(List<Document> Sales, List<Document> Payouts, List<Document> Customers);
    private sealed record Document(string Id, string Payload);
    private sealed record Receipt(List<string> Sales, List<string> Payouts, List<string> Customers);

    /// <summary>Sends what is in the local log to the server operations for triage.</summary>
    public async Task<bool> UploadCrashLogAsync(string text, CancellationToken cancellation)
    {
        using var content = new StringContent(text);
        using var response = await http.PostAsync($"api/stores/{storeId}/devicelog", content, cancellation);
        return response.IsSuccessStatusCode;
    }

    /// <summary>
    /// Copies the server's id for each customer this device linked offline.
    /// </summary>
    /// <remarks>
    /// Only asks while there is something to link, so an ordinary sync costs no
    /// extra request.
    /// </remarks>
    public async Task LinkCustomersAsync(CancellationToken cancellation)
    {
        if (!outbox.HasUnlinkedCustomers()) return;
        // A null body is treated as an empty list, so no customers get linked.
        var links = await http.GetFromJsonAsync<List<CustomerLink>>($"api/stores/{storeId}/customers/links", cancellation) ?? [];
        outbox.LinkCustomers(links.Select(it => (it.LocalId, it.ActorId)));
    }

    private sealed record CustomerLink(Guid LocalId, int ActorId);

    /// <summary>
    /// The import state of one cash register as the sync server reports it, or
    /// an empty state when the server sends none.
    /// </summary>
    public async Task<RegisterImportState> RegisterImportsAsync(int cashRegisterId, CancellationToken cancellation)
    {
        return await http.GetFromJsonAsync<RegisterImportState>($"api/stores/{storeId}/registers/{cashRegisterId}/imports", cancellation)
            ?? new RegisterImportState(0, Array.Empty<RegisterImportProblem>());
    }

    /// <remarks>
    /// A store the server does not know about can keep going with its snapshot,
    /// even for months, without anyone noticing. This refuses that outright.
    /// </remarks>
    private static async Task EnsureStoreKnownAsync(HttpResponseMessage response, CancellationToken cancellation)
    {
        if (response.StatusCode == HttpStatusCode.Conflict) throw new StoreNotOnServerException(await response.Content.ReadAsStringAsync(cancellation));
        // Only a 401 carrying the SaperaLogin challenge asks for sign-in; any other 401 falls
        // through to EnsureSuccessStatusCode.
        if (response.StatusCode == HttpStatusCode.Unauthorized && response.Headers.WwwAuthenticate.Any(it => it.Scheme == "SaperaLogin"))
            throw new SyncLoginRequiredException(await response.Content.ReadAsStringAsync(cancellation));
    }

    private async Task DownloadAsync(string url, string file, CancellationToken cancellation)
    {
        // Headers are read first so the body can be streamed through decompression instead of
        // being buffered whole in memory.
        using var response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancellation);
        await EnsureStoreKnownAsync(response, cancellation);
        response.EnsureSuccessStatusCode();
        await using var body = await response.Content.ReadAsStreamAsync(cancellation);
        await using var brotli = new BrotliStream(body, CompressionMode.Decompress);
        await using var output = File.Create(file);
        await brotli.CopyToAsync(output, cancellation);
    }

    private static string? ReadMeta(string file, string key)
    {
        // Pooling is off so that reading the meta table never leaves a pooled handle on a file
        // that is about to be moved or deleted.
        using var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Mode = SqliteOpenMode.ReadOnly, Pooling = false }.ToString());
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = "SELECT value FROM meta WHERE key = $key";
        command.Parameters.AddWithValue("$key", key);
        // A file without a meta table raises SqliteException, which is reported here as null, the
        // same as a missing key.
        try { return command.ExecuteScalar() as string; } catch (SqliteException) { return null; }
    }
}

/// <summary>How many imports are still pending for a register, and which ones failed.</summary>
public sealed record RegisterImportState(int Pending, IReadOnlyList<RegisterImportProblem> Failed);
