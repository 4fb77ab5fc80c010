/*
 * Tests ChangeApplier and SyncClient on SQLite snapshot files that TestFiles builds from SQL
 * inserts, each stamped with the time it was built. One test applies a changes file to a snapshot
 * and reads the result back through SnapshotCatalog. The other runs SyncClient against a loopback
 * server that answers the changes request with 410 Gone, so the client downloads and installs a
 * full snapshot in the same file.
 */
using System.Net;

namespace Qualara.PointOfSale.OfflinePos.Store.Tests;

public sealed class ChangeApplierTests : IDisposable
{
    /// <summary>
    /// Owns the test's files and deletes them in Dispose.
    /// </summary>
    private readonly TestFiles _files = new();

    private const string Built = "2026-01-01T00:00:00.0000000+00:00";
    /// <summary>
    /// Later comes after Built; it stamps the changes and the fresh snapshot, and the tests check
    /// that it is taken over.
    /// </summary>
    private const string Later = "2026-01-02T00:00:00.0000000+00:00";

    /// <summary>
    /// The base: products 1 to 3, barcodes for 1 and 2, stock for 1 and 3, and a single cash
    /// payment option.
    /// </summary>
    private string Snapshot(string name = "snapshot.db") => _files.Snapshot(name, Built, """
        INSERT INTO products (id, name, identifier, is_enabled) VALUES (1, 'Kaffe', 'K1', 1), (2, 'Te', 'T1', 1), (3, 'Kakao', 'C1', 1);
        INSERT INTO barcodes VALUES ('111', 1, NULL), ('222', 2, NULL);
        INSERT INTO stock VALUES (1, NULL, 5), (3, NULL, 9);
        INSERT INTO payment_options VALUES ('cash', 'Kontant', 2, 1, 1, NULL, 0, NULL);
        """);

    [Fact]
    public void Changes_file_updates_deletes_and_replaces_in_the_snapshot()
    {
        var snapshot = Snapshot();
        // The changes rename product 1 and give it barcode 333, delete product 2, list product 1
        // with new stock 2, and bring the Card payment option.
        var changes = _files.Snapshot("changes.db", Later, """
            INSERT INTO products (id, name, identifier, is_enabled) VALUES (1, 'Espresso', 'K1', 1);
            INSERT INTO barcodes VALUES ('333', 1, NULL);
            INSERT INTO deleted_products VALUES (2);
            INSERT INTO stock_products VALUES (1);
            INSERT INTO stock VALUES (1, NULL, 2);
            INSERT INTO payment_options VALUES ('Card', 'Kort', 3, 1, 1, NULL, 0, NULL);
            """);

        var summary = new ChangeApplier().Apply(snapshot, changes);

        // One changed product, one deleted, one stock product and no customers. The built time
        // comes from the changes, nothing is replaced, and the configuration counts as changed
        // because of the payment option.
        Assert.Equal((1L, 1L, 1L, 0L, DateTimeOffset.Parse(Later), false, true),
            (summary.Products, summary.DeletedProducts, summary.StockProducts, summary.Customers, summary.BuiltAt, summary.Replaced, summary.ConfigurationChanged));
        var catalog = new SnapshotCatalog(snapshot, new UiStall(TimeProvider.System));
        Assert.Equal("Espresso", catalog.FindByBarcode("333")?.Name);
        // Product 1's old barcode is gone, so the barcodes in the changes replace the product's
        // earlier ones.
        Assert.Null(catalog.FindByBarcode("111"));
        // Barcode 222 went away with its deleted product 2.
        Assert.Null(catalog.FindByBarcode("222"));
        Assert.Equal(["Espresso"], catalog.Search("espr").Select(it => it.Name));
        // The search finds the product only by its new name.
        Assert.Empty(catalog.Search("kaffe"));
        // Stock is replaced only for the products the changes list.
        Assert.Equal((2m, 9m), (catalog.FindProduct(1)!.Stock, catalog.FindProduct(3)!.Stock));
        // The cash option is gone, so the payment options are replaced as a whole.
        Assert.Equal(["Card"], catalog.LoadScreenConfiguration().PaymentOptions.Select(it => it.SystemName));
        Assert.Equal(Later, catalog.ReadMeta("built_at"));
    }

    [Fact]
    public async Task Server_that_no_longer_has_the_changes_sends_a_full_snapshot()
    {
        var snapshot = Snapshot();
        // The server sends the fresh snapshot compressed with Brotli.
        var fresh = TestFiles.Brotli(_files.Snapshot("fresh.db", Later, "INSERT INTO products (id, name, identifier, is_enabled) VALUES (7, 'Saft', 'S1', 1);"));
        using var server = new LoopbackServer(async (request, body, response) =>
        {
            // 410 Gone tells the client that the changes it asks for are no longer available;
            // every other path gets the fresh snapshot.
            if (request.Url!.AbsolutePath.EndsWith("/changes"))
                response.StatusCode = (int)HttpStatusCode.Gone;
            else
                await response.OutputStream.WriteAsync(fresh);
        });
        var outbox = new Outbox(_files.PathOf("outbox.db"), TimeProvider.System, new UiStall(TimeProvider.System));
        using var http = new HttpClient { BaseAddress = server.Address };
        // Store 22 appears in the request paths checked below.
        var client = new SyncClient(http, 22, snapshot, outbox, new ChangeApplier(), TimeProvider.System);

        var summary = await client.ApplyChangesAsync(CancellationToken.None);

        // The summary says that the snapshot was replaced and that the server was reset.
        Assert.Equal((true, true), (summary.Replaced, summary.ServerReset));
        Assert.Equal(["/api/stores/22/changes", "/api/stores/22/snapshot"], server.Requests.Select(it => it.Request.Url!.AbsolutePath));
        // The since query carries the snapshot's built time, URL-escaped; the slice drops the
        // leading "?since=".
        Assert.Equal(Uri.EscapeDataString(Built), server.Requests[0].Request.Url!.Query["?since=".Length..]);
        Assert.Equal(DateTimeOffset.Parse(Later), client.SnapshotBuiltAt());
        // The fresh snapshot was written over the same path, so product 7 is found there.
        Assert.Equal("Saft", new SnapshotCatalog(snapshot, new UiStall(TimeProvider.System)).FindProduct(7)?.Name);
    }

    public void Dispose() => _files.Dispose();
}
