/*
 * Test helpers shared by the store tests. TestFiles owns a temporary folder and writes SQLite
 * files with the full snapshot table layout. LoopbackServer answers HTTP on the local machine, and
 * FixedTime is a clock that never moves. A snapshot is written in one batch: the schema, meta rows
 * with the schema version and build time, the caller's rows, then rebuilds of the two full-text
 * indexes so they cover those rows. Dispose clears SQLite's connection pools before deleting the
 * folder, so pooled connections no longer hold the files.
 */
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using Microsoft.Data.Sqlite;

namespace Qualara.PointOfSale.OfflinePos.Store.Tests;

/// <summary>A temporary folder with SQLite files in the sync server's snapshot layout.</summary>
public sealed class TestFiles : IDisposable
{
    /// <summary>
    /// Each instance gets its own new directory under the system temp path, named with the
    /// store-tests prefix, so test classes do not share files.
    /// </summary>
    public string Folder { get; } = Directory.CreateTempSubdirectory("store-tests").FullName;

    /// <summary>
    /// Only joins the path; no file is created.
    /// </summary>
    public string PathOf(string name) => Path.Combine(Folder, name);

    /// <summary>A snapshot (or a change file, which has the same tables) built at <paramref name="builtAt"/>, with rows added by <paramref name="rows"/>.</summary>
    public string Snapshot(string name, string builtAt, string rows = "")
    {
        var path = PathOf(name);
        // Pooling is off, so disposing this connection closes the file instead of keeping it in
        // the pool.
        using var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
        connection.Open();
        using var command = connection.CreateCommand();
        // schema_version is taken from SyncClient.SchemaVersion so the file carries the version
        // the client code declares. The rows text is pasted in as raw SQL. Most columns are
        // untyped, which SQLite allows, while REAL gives the few marked columns real affinity. The
        // fts5 tables use products and customers as external content, so the closing 'rebuild'
        // inserts must run after the rows to index them.
        command.CommandText = $"""
            CREATE TABLE meta(key TEXT PRIMARY KEY, value TEXT);
            INSERT INTO meta VALUES ('schema_version', '{SyncClient.SchemaVersion}'), ('built_at', '{builtAt}');
            CREATE TABLE org_units(id, name); CREATE TABLE cash_registers(id, name, is_enabled, signed_transactions);
            CREATE TABLE operators(user_id, name, pin_hash);
            CREATE TABLE settings(category, name, string_value, int_value, bool_value, decimal_value);
            CREATE TABLE screen_layout(numeric_keyboard);
            CREATE TABLE screen_buttons(row, col, row_span, col_span, caption, background, text_color, command, payment_option, is_direct,
                auto_complete, line_discount_type, park_position, fetch_position, tab_system_name, cost_markup REAL, cost_scope, cost_ask);
            CREATE TABLE toolbar_buttons(toolbar, ord, caption, tooltip, background, text_color, width_percent REAL, command, payment_option,
                is_direct, auto_complete, line_discount_type, park_position, fetch_position, tab_system_name, cost_markup REAL, cost_scope, cost_ask);
            CREATE TABLE tabs(id, system_name, display_name, source_type, ord, search_supported, layout_type);
            CREATE TABLE tab_products(tab_id, product_id, ord, shortcut); CREATE TABLE tab_categories(tab_id, category_id);
            CREATE TABLE tab_search_tags(tab_id, tag_id); CREATE TABLE folders(id, name); CREATE TABLE folder_products(folder_id, product_id);
            CREATE TABLE folder_categories(folder_id, category_id); CREATE TABLE folder_search_tags(folder_id, tag_id);
            CREATE TABLE payment_options(system_name, display_name, type, ord, quick_access, shortcut, menu_access, foreign_currency_id);
            CREATE TABLE products(id INTEGER PRIMARY KEY, name, identifier, category_id, cost_price, manufacturer_actor_id, fractional_quantity,
                sold_without_vat_mode, composition_mode, instances_mode, image_id, price_change_mode, user_defined_price, phased_out, phased_out_at,
                phased_out_replace_product_id, kind, is_enabled, use_supplements_mode);
            CREATE TABLE variants(id INTEGER PRIMARY KEY, product_id, name, identifier, cost_price, use_supplements_mode);
            CREATE TABLE barcodes(code, product_id, variant_id);
            CREATE TABLE price_values(product_id INTEGER PRIMARY KEY, sales_amount, ordinal_amount, sales_type_id, ordinal_type_id,
                has_sales_price, is_interval, sales_price_quantity, apply_as_discount, behavior);
            CREATE TABLE product_tags(product_id, tag_id); CREATE TABLE product_suppliers(product_id, supplier_actor_id);
            CREATE TABLE product_categories(id, display_name, use_supplements, force_composition, instances_supported, customer_needed,
                cannot_be_booked, sale_information, price_change_allowed);
            CREATE TABLE category_accounts(category_id, sold_without_vat, sales_account, vat_rate, vat_account, novat_sales_account,
                novat_vat_rate, novat_vat_account);
            CREATE TABLE product_attributes(id, system_name, display_name, kind);
            CREATE TABLE product_attribute_values(product_id, attribute_id, text, number REAL);
            CREATE TABLE product_stock_info(product_id INTEGER PRIMARY KEY, min_quantity REAL, max_quantity REAL, location);
            CREATE TABLE grouped_parts(product_id, part_product_id, part_variant_id, quantity, print_needed);
            CREATE VIRTUAL TABLE product_search USING fts5(name, identifier, content='products', content_rowid='id');
            CREATE TABLE stock(product_id, variant_id, available); CREATE TABLE stock_products(product_id);
            CREATE TABLE stock_locations(id, name, ou, priority, is_default); CREATE TABLE location_stock(location_id, product_id, variant_id, available);
            CREATE TABLE instances(id INTEGER PRIMARY KEY, product_id, variant_id, serial_number, identifier, registration_number, display_name,
                is_used, sales_price, barcode);
            CREATE TABLE customers(id INTEGER PRIMARY KEY, name, kind, phone, email, address, postal_code, city, debtor_category, use_cost_prices,
                balance, last_sale, loyalty_points, is_enabled);
            CREATE TABLE customer_groups(customer_id, group_id); CREATE TABLE actor_groups(id, name);
            CREATE VIRTUAL TABLE customer_search USING fts5(name, phone, email, content='customers', content_rowid='id');
            CREATE TABLE supplement_sets(id, display_name);
            CREATE TABLE supplements(id, set_id, product_id, variant_id, min_quantity, max_quantity, default_quantity, ord, custom_price);
            CREATE TABLE supplement_links(kind, ref_id, set_id, ord);
            CREATE TABLE gift_card_types(type_id, display_name, amount, multiple_withdraws, product_id);
            CREATE TABLE discounts(definition);
            CREATE TABLE loyalty_programs(id, display_name, system_name, from_date, to_date);
            CREATE TABLE loyalty_links(program_id, kind, ref_id, ref_name); CREATE TABLE loyalty_rates(kind, id, amount_per_point);
            CREATE TABLE deleted_products(id);
            {rows}
            INSERT INTO product_search (product_search) VALUES ('rebuild');
            INSERT INTO customer_search (customer_search) VALUES ('rebuild');
            """;
        // All statements in the text run in turn with no transaction around them, so an error in
        // rows throws here with the earlier statements already applied.
        command.ExecuteNonQuery();
        return path;
    }

    /// <summary>
    /// Returns the Brotli-compressed bytes of a file, at the fastest level.
    /// </summary>
    public static byte[] Brotli(string path)
    {
        using var output = new MemoryStream();
        // The inner using disposes the BrotliStream before ToArray, which flushes its final block
        // into output; without it the bytes would be incomplete.
        using (var brotli = new BrotliStream(output, CompressionLevel.Fastest))
            brotli.Write(File.ReadAllBytes(path));
        return output.ToArray();
    }

    public void Dispose()
    {
        // Cleared first so pooled connections let go of the files before the directory is deleted.
        SqliteConnection.ClearAllPools();
        Directory.Delete(Folder, recursive: true);
    }
}

/// <summary>A sync server on a loopback port, answering with <paramref name="answer"/> and keeping what it was sent.</summary>
public sealed class LoopbackServer : IDisposable
{
    private readonly HttpListener _listener = new();

    public LoopbackServer(Func<HttpListenerRequest, string, HttpListenerResponse, Task> answer)
    {
        // Binding to port 0 lets the system choose a free port. The probe is stopped again so
        // HttpListener can take that port.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        Address = new Uri($"http://127.0.0.1:{port}/");
        _listener.Prefixes.Add(Address.ToString());
        _listener.Start();
        // The accept loop runs in a background task that nothing awaits. It serves one request at
        // a time: it reads the body, records the request, runs the answer, then closes the
        // response.
        _ = Task.Run(async () =>
        {
            // Once Dispose closes the listener, the pending GetContextAsync throws and the loop
            // ends inside the discarded task.
            while (_listener.IsListening)
            {
                var context = await _listener.GetContextAsync();
                var body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                // Recorded before the answer runs, so a test that has awaited the client call can
                // read Requests afterwards.
                Requests.Add((context.Request, body));
                await answer(context.Request, body, context.Response);
                // Closing is what sends the response; the answer only sets the status, headers and
                // body.
                context.Response.Close();
            }
        });
    }

    public Uri Address { get; }

    public List<(HttpListenerRequest Request, string Body)> Requests { get; } = [];

    public void Dispose() => _listener.Close();
}

/// <summary>A clock standing at one moment.</summary>
public sealed class FixedTime(DateTimeOffset now) : TimeProvider
{
    /// <summary>
    /// Always returns the same instant in UTC, so a stored timestamp can be compared exactly.
    /// </summary>
    public override DateTimeOffset GetUtcNow() => now.ToUniversalTime();
}
