// Stand-in for the sync server's snapshot and change builder (not in this repo): writes a store's catalog as the
// Brotli-compressed SQLite file that the Store's SyncClient downloads, SnapshotCatalog reads and ChangeApplier copies
// with INSERT … SELECT * (schema version 20; each table's columns in the order they are read).
using System.Globalization;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Data.Sqlite;

namespace Qualara.Stubs.SyncServer;

public static class SnapshotBuilder
{
    public const string SchemaVersion = "20";
    private static readonly JsonSerializerOptions Definition = new() { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull };

    private const string Schema = """
        CREATE TABLE meta(key TEXT PRIMARY KEY, value TEXT);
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
        """;

    /// <summary>The store's whole catalog, built now, Brotli-compressed; a change file is the same with the products
    /// the store no longer has in <paramref name="deleted"/>.</summary>
    public static byte[] Build(StoreData data, IEnumerable<Customer> received, IEnumerable<int> deleted)
    {
        var file = Path.Combine(Path.GetTempPath(), $"sync-server-{Guid.NewGuid():N}.db");
        try
        {
            using (var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false }.ToString()))
            {
                connection.Open();
                using var transaction = connection.BeginTransaction();
                void Exec(string sql)
                {
                    using var command = connection.CreateCommand();
                    command.Transaction = transaction;
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                }
                void Row(string table, params object?[] values)
                {
                    using var command = connection.CreateCommand();
                    command.Transaction = transaction;
                    command.CommandText = $"INSERT INTO {table} VALUES ({string.Join(", ", values.Select((_, i) => "$" + i))})";
                    // Numbers go in as SQLite numbers (a decimal parameter would be stored as text).
                    for (var i = 0; i < values.Length; i++)
                        command.Parameters.AddWithValue("$" + i, values[i] is decimal number ? (double)number : values[i] ?? DBNull.Value);
                    command.ExecuteNonQuery();
                }

                Exec(Schema);
                Row("meta", "schema_version", SchemaVersion);
                Row("meta", "built_at", DateTimeOffset.UtcNow.ToString("O", CultureInfo.InvariantCulture));
                Row("meta", "store_name", data.Store.Name);
                Row("meta", "company_identifier", data.Store.CompanyIdentifier);
                Row("meta", "stock_ou", data.Store.Id.ToString(CultureInfo.InvariantCulture));
                foreach (var it in data.OtherStores.Prepend(data.Store)) Row("org_units", it.Id, it.Name);
                foreach (var it in data.CashRegisters) Row("cash_registers", it.Id, it.Name, it.IsEnabled, it.SignedTransactions);
                foreach (var it in data.Operators) Row("operators", it.UserId, it.Name, it.Pin is null ? null : PinHash(it.UserId, it.Pin));
                foreach (var it in data.Settings) Row("settings", it.Category, it.Name, it.String, it.Int, it.Bool, it.Decimal);
                Row("screen_layout", 0);
                foreach (var it in data.ScreenButtons)
                    Row("screen_buttons", it.Row, it.Col, it.RowSpan, it.ColSpan, it.Caption, it.Background, null, it.Command, it.PaymentOption,
                        0, 0, null, null, null, null, null, null, 0);
                foreach (var (tab, ord) in data.Tabs.Select((it, i) => (it, i)))
                {
                    Row("tabs", tab.Id, tab.SystemName, tab.DisplayName, 4 /* Custom: the tab lists its own products */, ord, 1, 1);
                    foreach (var (product, at) in tab.Products.Select((it, i) => (it, i))) Row("tab_products", tab.Id, product, at, null);
                }
                foreach (var it in data.PaymentOptions)
                    Row("payment_options", it.SystemName, it.DisplayName, it.Type, it.Order, it.QuickAccess, it.Shortcut, 0, it.ForeignCurrencyId);
                foreach (var it in data.Categories)
                {
                    Row("product_categories", it.Id, it.DisplayName, 0, 0, 0, 0, 0, null, 1);
                    Row("category_accounts", it.Id, 0, it.SalesAccount, it.VatRate, it.VatAccount, it.SalesAccount, 0m, null);
                }
                foreach (var it in data.Products)
                {
                    Row("products", it.Id, it.Name, it.Identifier, it.CategoryId, it.CostPrice, null, 0, null, null, it.IsInstanceRequired switch { true => 1, false => 2, _ => null },
                        null, null, null, 0, null, null, 1, it.IsEnabled, it.UseSupplementsMode);
                    foreach (var (set, ord) in (it.SupplementSetIds ?? []).Select((set, i) => (set, i))) Row("supplement_links", 1 /* product */, it.Id, set, ord);
                    if (it.Price is { } price) Row("price_values", it.Id, price, price, 1, 1, 1, 0, null, 0, null);
                    foreach (var code in it.Barcodes ?? []) Row("barcodes", code, it.Id, null);
                    foreach (var variant in it.Variants ?? [])
                    {
                        Row("variants", variant.Id, it.Id, variant.Name, variant.Identifier, null, null);
                        foreach (var code in variant.Barcodes ?? []) Row("barcodes", code, it.Id, variant.Id);
                    }
                    foreach (var part in it.Parts ?? []) Row("grouped_parts", it.Id, part.ProductId, part.VariantId, part.Quantity, part.PrintNeeded);
                    if (it.MinStock is not null || it.MaxStock is not null) Row("product_stock_info", it.Id, it.MinStock, it.MaxStock, null);
                    if (it.Stock is not { } stock) continue;
                    Row("stock", it.Id, null, stock);
                    Row("stock_products", it.Id);
                }
                foreach (var it in data.Instances)
                    Row("instances", it.Id, it.ProductId, it.VariantId, it.SerialNumber, it.Identifier, it.RegistrationNumber, it.DisplayName, it.IsUsed, it.SalesPrice, it.BarCode?.Code);
                foreach (var it in data.Customers.Concat(received))
                    Row("customers", it.Id, it.Name, it.Kind, it.Phone, it.Email, it.Address, it.PostalCode, it.City, null, 0, it.Balance, null, it.LoyaltyPoints, 1);
                foreach (var set in data.SupplementSets)
                {
                    Row("supplement_sets", set.Id, set.DisplayName);
                    foreach (var it in set.Supplements)
                        Row("supplements", it.Id, set.Id, it.ProductId, it.VariantId, it.MinQuantity, it.MaxQuantity, it.DefaultQuantity, it.Order, it.CustomSalesPrice);
                }
                // A discount as the register reads its definition.
                foreach (var it in data.Discounts)
                    Row("discounts", JsonSerializer.Serialize(new { it.Id, it.SystemName, it.DisplayName, it.Order, it.Kind, it.CalculationKind, Amount_Kind = it.Amount.Kind,
                        Amount_Value = it.Amount.Value, it.QuantityCondition, it.PaymentQuantity, it.FromDate, it.ToDate, it.IsManual, it.IsAlwaysApplicable,
                        it.IsApplicableForIntervalPrice, it.Products, Categories = it.ProductCategories }, Definition));
                foreach (var it in data.GiftCardTypes) Row("gift_card_types", it.TypeId, it.DisplayName, it.Amount, it.MultipleWithdraws, it.ProductId);
                foreach (var id in deleted) Row("deleted_products", id);
                Exec("INSERT INTO product_search (product_search) VALUES ('rebuild'); INSERT INTO customer_search (customer_search) VALUES ('rebuild');");
                transaction.Commit();
            }
            using var output = new MemoryStream();
            using (var brotli = new BrotliStream(output, CompressionLevel.Fastest))
                brotli.Write(File.ReadAllBytes(file));
            return output.ToArray();
        }
        finally
        {
            File.Delete(file);
        }
    }

    /// <summary>An operator's PIN as the device checks it offline (DeviceIdentity.IsPinCorrect).</summary>
    private static string PinHash(int userId, string pin) =>
        Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes($"qualara-pos-pin:{userId}:{pin}")));
}
