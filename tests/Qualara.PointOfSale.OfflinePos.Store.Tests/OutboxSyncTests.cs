/*
 * Exercises the outbox, a SQLite queue of records waiting for upload. A record can be signed into
 * a chain in which each one carries a running number and the previous record's signature. One test
 * edits a stored row through a raw SQLite connection to show that chain verification points at it.
 * The other runs SyncClient against a loopback server to show how its refusal statuses become
 * exceptions. All signers in the class share one RSA key, so signatures made inside Outbox.Add
 * verify with a signer built separately.
 */
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.Data.Sqlite;
using Qualara.PointOfSale.Kernel.Signing;

namespace Qualara.PointOfSale.OfflinePos.Store.Tests;

public sealed class OutboxSyncTests : IDisposable
{
    private readonly TestFiles _files = new();
    /// <summary>
    /// One 2048-bit key serves the whole class and is disposed in Dispose.
    /// </summary>
    private readonly RSA _key = RSA.Create(2048);

    private Outbox Outbox() => new(_files.PathOf("outbox.db"), TimeProvider.System, new UiStall(TimeProvider.System));

    /// <summary>
    /// The outbox supplies the running identifier and the previous signature to the factory.
    /// AmountWithoutVat is 0.8 of Amount, so 125 gives 100.
    /// </summary>
    private TransactionToSign Signing(decimal amount) => new(new RsaTransactionSigner(_key, "PEM"), "signed_transaction",
        (identifier, previous) => new SignedTransactionData
        {
            PreviousSignature = previous!, Identifier = identifier, TransactionType = SignedTransactionTypes.CashSale,
            TransactionDateForSignature = new DateTime(2026, 1, 2, 3, 4, 5), UserId = 4, Amount = amount, AmountWithoutVat = amount * 0.8m,
            CashRegisterId = 2, CompanyIdentifier = "12345678",
        });

    private static (SyncClient Client, HttpClient Http) Client(Uri server, Outbox outbox, string snapshot, string? userToken = null)
    {
        // As the shells wire it: a placeholder base address that the handler sends to the current server.
        var endpoint = new SyncEndpoint(server, "store-key") { UserToken = () => Task.FromResult(userToken) };
        // Requests are addressed to the placeholder base address. SyncEndpointHandler sends them
        // on to the server and, as the second test checks, puts the user token in a request
        // header.
        var http = new HttpClient(new SyncEndpointHandler(endpoint) { InnerHandler = new HttpClientHandler() }) { BaseAddress = SyncEndpoint.Placeholder };
        return (new SyncClient(http, 22, snapshot, outbox, new ChangeApplier(), TimeProvider.System), http);
    }

    [Fact]
    public void Signed_chain_verifies_and_a_changed_row_breaks_it()
    {
        var outbox = Outbox();
        var first = outbox.Add("sales", Guid.NewGuid(), DateTimeOffset.Now, Signing(125m), _ => "{}")!;
        var second = outbox.Add("payouts", Guid.NewGuid(), DateTimeOffset.Now, Signing(10m), _ => "{}")!;
        var signer = new RsaTransactionSigner(_key, "PEM");

        // Identifiers count from 1. The second record's PreviousSignature is the first record's
        // signature, which is what links the chain.
        Assert.Equal((1L, 2L, first.Signature), (first.Data.Identifier, second.Data.Identifier, second.Data.PreviousSignature));
        Assert.Null(first.Data.PreviousSignature);
        Assert.Equal(new ChainVerification(2, null), outbox.VerifySignedChain(signer));
        Assert.Equal(2L, outbox.CurrentNumber("signed_transaction"));

        using (var connection = new SqliteConnection($"Data Source={_files.PathOf("outbox.db")}"))
        {
            connection.Open();
            using var command = connection.CreateCommand();
            // Rewrites the first record's Amount from 125 to 1 in its stored JSON without signing
            // it again.
            command.CommandText = "UPDATE signed_transactions SET data = replace(data, '\"Amount\":125', '\"Amount\":1') WHERE identifier = 1";
            Assert.Equal(1, command.ExecuteNonQuery());
        }
        // The second value now names identifier 1, the edited row, where before it was null.
        Assert.Equal(new ChainVerification(1, 1L), outbox.VerifySignedChain(signer));
    }

    [Fact]
    public async Task Refusals_of_the_sync_server_surface_as_their_own_errors()
    {
        var outbox = Outbox();
        outbox.Add("sales", Guid.NewGuid(), DateTimeOffset.Now, null, _ => "{}");
        // The answer lambda captures this local, so changing it later changes the status of the
        // next response.
        var status = HttpStatusCode.Conflict;
        using var server = new LoopbackServer(async (request, body, response) =>
        {
            response.StatusCode = (int)status;
            if (status == HttpStatusCode.Unauthorized)
                response.AddHeader("WWW-Authenticate", "SaperaLogin realm=\"sync\"");
            await response.OutputStream.WriteAsync("Butikken kendes ikke"u8.ToArray());
        });
        var (client, http) = Client(server.Address, outbox, _files.PathOf("snapshot.db"), userToken: "user-token");

        // A 409 becomes StoreNotOnServerException, and its message is the response body text.
        Assert.Equal("Butikken kendes ikke", (await Assert.ThrowsAsync<StoreNotOnServerException>(() => client.UploadOutboxAsync(CancellationToken.None))).Message);
        Assert.Equal("user-token", server.Requests[0].Request.Headers["X-Sapera-User-Token"]);
        status = HttpStatusCode.Unauthorized;
        await Assert.ThrowsAsync<SyncLoginRequiredException>(() => client.UploadOutboxAsync(CancellationToken.None));
        // Neither refusal removes the record, so it stays unsent for a later upload.
        Assert.Single(outbox.Unsent("sales"));
        // Disposed by hand because the deconstructed tuple is not under a using.
        http.Dispose();
    }

    public void Dispose()
    {
        _key.Dispose();
        _files.Dispose();
    }
}
