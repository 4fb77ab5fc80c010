/*
 * Merges a change database into a SQLite snapshot file. The change file is attached as schema d,
 * and its row counts are read for the summary. Whole-replaced tables are then diffed against the
 * snapshot before anything is written. One transaction then swaps in product rows, stock,
 * customers and whole tables, and requests full-text rebuilds. The same transaction moves the meta
 * values over, then the database is detached and a ChangeSummary is returned.
 */
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace Qualara.PointOfSale.OfflinePos.Store;

public sealed class ChangeApplier
{
    // Tables without a stable identity of their own, replaced as a whole.
    static readonly string[] ReplacedWhole =
    [
        "discounts", "screen_layout", "screen_buttons", "toolbar_buttons",
        "tabs", "tab_products", "tab_categories", "tab_search_tags",
        "folders", "folder_products", "folder_categories", "folder_search_tags",
        "payment_options", "settings", "category_accounts", "gift_card_types",
        "cash_registers", "operators", "org_units", "actor_groups",
        "loyalty_programs", "loyalty_links", "loyalty_rates",
        "product_categories", "supplement_sets", "supplements", "supplement_links",
        "product_attributes", "stock_locations",
    ];

    // Rows a touched product owns; they are removed by product id before the feed's rows go in.
    static readonly string[] ProductRows =
    [
        "barcodes", "variants", "price_values", "product_tags", "product_suppliers",
        "product_attribute_values", "product_stock_info", "grouped_parts",
    ];

    /// <summary>
    /// WAL mode is stored in the database file, so one call switches the snapshot for later
    /// connections too.
    /// </summary>
    public void UseWriteAheadLog(string snapshotPath)
    {
        // Pooling is off, so disposing the connection really closes the file.
        var builder = new SqliteConnectionStringBuilder { DataSource = snapshotPath, Pooling = false };
        using var connection = new SqliteConnection(builder.ToString());
        connection.Open();
        Exec(connection, "PRAGMA journal_mode=WAL;");
    }

    public ChangeSummary Apply(string snapshotPath, string changesPath)
    {
        var builder = new SqliteConnectionStringBuilder { DataSource = snapshotPath, Pooling = false };
        using var connection = new SqliteConnection(builder.ToString());
        connection.Open();
        Exec(connection, "PRAGMA journal_mode=WAL;");
        // The path goes into the SQL text, so single quotes are doubled: a path O'x becomes
        // 'O''x'.
        Exec(connection, $"ATTACH DATABASE '{changesPath.Replace("'", "''")}' AS d;");

        // COUNT(*) comes back as Int64, so the cast holds. These counts are rows in the feed, not
        // rows changed in the snapshot.
        long Count(string table) => (long)Scalar(connection, $"SELECT COUNT(*) FROM d.{table}")!;

        var updated = Count("products");
        var deleted = Count("deleted_products");
        var stockProducts = Count("stock_products");
        var customers = Count("customers");
        // If d.meta has no built_at row this is null, and the Replace call further down then
        // throws before any write.
        var builtAt = (string)Scalar(connection, "SELECT value FROM d.meta WHERE key = 'built_at'")!;
        // Plain table diff in both directions.
        var configurationChanged = Array.Exists(ReplacedWhole, table =>
            (long)Scalar(connection,
                $"SELECT EXISTS (SELECT * FROM main.{table} EXCEPT SELECT * FROM d.{table}) " +
                $"OR EXISTS (SELECT * FROM d.{table} EXCEPT SELECT * FROM main.{table})")! != 0L);

        // The configuration diff above must run before this point, because it compares against
        // main before the tables are overwritten.
        using (var transaction = connection.BeginTransaction())
        {
            // A touched product (changed or deleted) carries its whole state in the feed,
            // so its old rows go first. Stock, location stock and instances are replaced
            // per stock product.
            Exec(connection,
                "CREATE TEMP TABLE touched AS SELECT id FROM d.products UNION SELECT id FROM d.deleted_products;", transaction);
            // Clearing a touched product's owned rows first lets plain INSERT add the feed's
            // barcodes, tags and parts without duplicates. A barcode dropped from the feed also
            // disappears this way.
            foreach (var table in ProductRows)
                Exec(connection, $"DELETE FROM {table} WHERE product_id IN (SELECT id FROM temp.touched);", transaction);
            // Only deleted products leave products here; changed ones are overwritten by the
            // INSERT OR REPLACE below.
            Exec(connection, "DELETE FROM products WHERE id IN (SELECT id FROM d.deleted_products);", transaction);

            Exec(connection, "INSERT OR REPLACE INTO products SELECT * FROM d.products;", transaction);
            Exec(connection, "INSERT OR REPLACE INTO variants SELECT * FROM d.variants;", transaction);
            Exec(connection, "INSERT INTO barcodes SELECT * FROM d.barcodes;", transaction);
            Exec(connection, "INSERT OR REPLACE INTO price_values SELECT * FROM d.price_values;", transaction);
            Exec(connection, "INSERT INTO product_tags SELECT * FROM d.product_tags;", transaction);
            Exec(connection, "INSERT INTO product_suppliers SELECT * FROM d.product_suppliers;", transaction);
            Exec(connection, "INSERT INTO grouped_parts SELECT * FROM d.grouped_parts;", transaction);
            Exec(connection, "INSERT INTO product_attribute_values SELECT * FROM d.product_attribute_values;", transaction);
            Exec(connection, "INSERT OR REPLACE INTO product_stock_info SELECT * FROM d.product_stock_info;", transaction);
            // Stock, location stock and instances are keyed by d.stock_products, not the touched
            // set, so stock can change without any product change.
            Exec(connection, "DELETE FROM stock WHERE product_id IN (SELECT product_id FROM d.stock_products);", transaction);
            Exec(connection, "INSERT INTO stock SELECT * FROM d.stock;", transaction);
            Exec(connection, "DELETE FROM location_stock WHERE product_id IN (SELECT product_id FROM d.stock_products);", transaction);
            Exec(connection, "INSERT INTO location_stock SELECT * FROM d.location_stock;", transaction);
            Exec(connection, "DELETE FROM instances WHERE product_id IN (SELECT product_id FROM d.stock_products);", transaction);
            Exec(connection, "INSERT OR REPLACE INTO instances SELECT * FROM d.instances;", transaction);

            Exec(connection, "INSERT OR REPLACE INTO customers SELECT * FROM d.customers;", transaction);
            // Group memberships are cleared and reinserted for each customer in the feed.
            Exec(connection, "DELETE FROM customer_groups WHERE customer_id IN (SELECT id FROM d.customers);", transaction);
            Exec(connection, "INSERT INTO customer_groups SELECT * FROM d.customer_groups;", transaction);

            // Every listed table is emptied and refilled even when the diff found no change. An
            // empty table in the feed therefore empties the snapshot's table.
            foreach (var table in ReplacedWhole)
            {
                Exec(connection, $"DELETE FROM {table};", transaction);
                Exec(connection, $"INSERT INTO {table} SELECT * FROM d.{table};", transaction);
            }

            // The 'rebuild' insert is the full-text command that rebuilds the index from its
            // content. It runs only when products changed.
            if (updated + deleted > 0)
                Exec(connection, "INSERT INTO product_search (product_search) VALUES ('rebuild');", transaction);
            if (customers > 0)
                Exec(connection, "INSERT INTO customer_search (customer_search) VALUES ('rebuild');", transaction);

            Exec(connection, $"UPDATE meta SET value = '{builtAt.Replace("'", "''")}' WHERE key = 'built_at';", transaction);
            // The watermark advances atomically with the data it brackets; a change file
            // without the key leaves it untouched.
            Exec(connection, "DELETE FROM meta WHERE key = 'stock_ou' AND EXISTS (SELECT 1 FROM d.meta WHERE key = 'stock_ou');", transaction);
            Exec(connection, "INSERT INTO meta SELECT key, value FROM d.meta WHERE key = 'stock_ou';", transaction);
            Exec(connection, "DROP TABLE temp.touched;", transaction);
            // If any statement throws before this, disposing the transaction rolls it back and the
            // snapshot stays as it was.
            transaction.Commit();
        }

        // The change database is detached only after the transaction has ended.
        Exec(connection, "DETACH DATABASE d;");
        // builtAt is parsed with the invariant culture and throws if it is not a valid timestamp.
        // ConfigurationChanged comes from the diff made before the writes.
        return new ChangeSummary(updated, deleted, stockProducts, customers,
            DateTimeOffset.Parse(builtAt, CultureInfo.InvariantCulture), false)
        { ConfigurationChanged = configurationChanged };
    }

    /// <summary>
    /// The transaction is passed on because Microsoft.Data.Sqlite refuses commands without it while
    /// a transaction is open.
    /// </summary>
    static void Exec(SqliteConnection connection, string statement, SqliteTransaction? transaction = null)
    {
        using var command = connection.CreateCommand();
        command.Transaction = transaction;
        command.CommandText = statement;
        command.ExecuteNonQuery();
    }

    /// <summary>
    /// No transaction is set here, so Scalar is only called outside the transaction.
    /// </summary>
    static object? Scalar(SqliteConnection connection, string statement)
    {
        using var command = connection.CreateCommand();
        command.CommandText = statement;
        return command.ExecuteScalar();
    }
}
