/*
 * Reads an offline SQLite snapshot of the product catalog, customers, stock, discounts, loyalty
 * rules and sale-screen layout, and maps its rows into the point-of-sale model types. Every public
 * method opens its own connection through Open, which first reports the calling method's name to
 * the stall tracker. The method then runs one or more queries and disposes the connection before
 * returning, so no connection or reader is shared between calls. Product lookups share the
 * HitSelect column list with ReadHit, and customer lookups share one column order with Customer.
 * GetProduct reads one wide row by fixed ordinals, including the ones Accounting uses, and
 * discount definitions are stored as JSON text parsed with System.Text.Json helpers.
 */
using System.Data.Common;
using System.Globalization;
using System.Runtime.CompilerServices;
using PaymentOptionType = Qualara.Accounting.Web.ServiceClients.PaymentOptionType;
using ProductAttributeKind = Qualara.Inventory.Web.ServiceClients.ProductAttributeKind;
using ProductDashboardSourceKind = Qualara.PointOfSale.Web.ServiceClients.ProductDashboardSourceKind;
using ProductLayoutKind = Qualara.PointOfSale.Web.ServiceClients.ProductLayoutKind;
using SaleScreenButtonCommandKind = Qualara.PointOfSale.Web.ServiceClients.SaleScreenButtonCommandKind;
using Qualara.PointOfSale.Kernel.Discounts;
using Qualara.PointOfSale.Kernel.Pricing;
using Microsoft.Data.Sqlite;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>Offline product lookup and the small company/sales configuration values its types need.</summary>
public sealed class SnapshotCatalog
{
	/// <summary>
	/// Lists organizational units sorted by the shown name. ORDER BY 2 sorts on the COALESCE
	/// result, so a unit with a NULL name sorts by its fallback built from the id.
	/// </summary>
	public IReadOnlyList<NamedItem> OrganizationalUnits()
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT id, COALESCE(name, 'OU ' || id) FROM org_units ORDER BY 2";
		using var reader = command.ExecuteReader();
		var output = new List<NamedItem>();
		while (reader.Read()) output.Add(new(reader.GetInt32(0), reader.GetString(1)));
		return output;
	}

	/// <summary>
	/// Returns every cash register sorted by name. A NULL name gets a fallback built from the id,
	/// and both flags are true only when the stored value is exactly 1, so NULL reads as false.
	/// </summary>
	public IReadOnlyList<CashRegisterInfo> LoadCashRegisters()
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT id, name, is_enabled, signed_transactions FROM cash_registers ORDER BY name";
		using var reader = command.ExecuteReader();
		var output = new List<CashRegisterInfo>();
		while (reader.Read()) output.Add(new(reader.GetInt32(0), NullableString(reader, 1) ?? $"Kasse {reader.GetInt32(0)}",
			NullableInt(reader, 2) == 1, NullableInt(reader, 3) == 1));
		return output;
	}

	/// <summary>
	/// Returns operators sorted by name, each with its stored PIN hash as read, or null when that
	/// column is NULL. A NULL name gets a fallback built from the user id.
	/// </summary>
	public IReadOnlyList<OperatorInfo> LoadOperators()
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT user_id, name, pin_hash FROM operators ORDER BY name";
		using var reader = command.ExecuteReader();
		var output = new List<OperatorInfo>();
		while (reader.Read()) output.Add(new(reader.GetInt32(0), NullableString(reader, 1) ?? $"Bruger {reader.GetInt32(0)}", NullableString(reader, 2)));
		return output;
	}

	/// <summary>
	/// Builds the whole sale-screen configuration from five reads on one connection: grid buttons,
	/// the numeric keyboard flag, product tabs with their products, payment options and toolbar
	/// buttons. Each command and reader sits in its own using block, so it is closed before the
	/// next query runs on the same connection.
	/// </summary>
	public ScreenConfiguration LoadScreenConfiguration()
	{
		using var connection = Open();
		var buttons = new List<ScreenButton>();
		using (var command = connection.CreateCommand())
		{
			command.CommandText = """
				SELECT row, col, row_span, col_span, caption, background, text_color, command, payment_option, is_direct, auto_complete,
					line_discount_type, park_position, fetch_position, tab_system_name, cost_markup, cost_scope, cost_ask
				FROM screen_buttons ORDER BY row, col
				""";
			using var reader = command.ExecuteReader();
			// Grid buttons come back ordered by row and then column. Flags such as is_direct are
			// true only for exactly 1. cost_markup is read as a REAL and converted to decimal, so
			// a stored 12.5 becomes 12.5m, and a NULL keeps the markup null.
			while (reader.Read()) buttons.Add(new()
			{
				Row = reader.GetInt32(0),
				Column = reader.GetInt32(1),
				RowSpan = reader.GetInt32(2),
				ColumnSpan = reader.GetInt32(3),
				Caption = NullableString(reader, 4) ?? "",
				BackgroundColor = NullableInt(reader, 5),
				TextColor = NullableInt(reader, 6),
				Command = (SaleScreenButtonCommandKind)reader.GetInt32(7),
				PaymentOptionSystemName = NullableString(reader, 8),
				IsDirect = NullableInt(reader, 9) == 1,
				AutomaticallyCompleteSale = NullableInt(reader, 10) == 1,
				LineDiscountType = NullableInt(reader, 11),
				ParkPosition = NullableInt(reader, 12),
				FetchPosition = NullableInt(reader, 13),
				ProductDashboardTabSystemName = NullableString(reader, 14),
				CostMarkupPercent = reader.IsDBNull(15) ? null : (decimal)reader.GetDouble(15),
				CostScope = NullableInt(reader, 16),
				AskCostMarkup = NullableInt(reader, 17) == 1
			});
		}

		// Only an integer 1 enables the numeric keyboard; an empty table, a NULL or any other
		// value leaves it off. If the table has several rows, ExecuteScalar reads only the first.
		var numericKeyboard = false;
		using (var command = connection.CreateCommand())
		{
			command.CommandText = "SELECT numeric_keyboard FROM screen_layout";
			// For an SQLite INTEGER, ExecuteScalar returns a boxed long, so the pattern fails for
			// NULL, text or REAL values and the flag stays false.
			numericKeyboard = command.ExecuteScalar() is long enabled && enabled == 1;
		}

		var tabs = new List<ProductTab>();
		using (var command = connection.CreateCommand())
		{
			// Tabs are ordered by ord, with the id breaking ties so that tabs with equal ord
			// values keep a fixed order.
			command.CommandText = "SELECT id, system_name, display_name, source_type, ord, search_supported, layout_type FROM tabs ORDER BY ord, id";
			using var reader = command.ExecuteReader();
			while (reader.Read())
			{
				// A NULL system name falls back to "tab" plus the id, and the display name then
				// falls back to the system name. For id 7 with both NULL, the tab is named tab7
				// and shown as tab7. Source and layout kinds default to 1 and ord defaults to 0
				// when NULL.
				var systemName = NullableString(reader, 1) ?? $"tab{reader.GetInt32(0)}";
				tabs.Add(new(reader.GetInt32(0), systemName, NullableString(reader, 2) ?? systemName,
					(ProductDashboardSourceKind)(NullableInt(reader, 3) ?? 1), NullableInt(reader, 4) ?? 0,
					NullableInt(reader, 5) == 1, [], (ProductLayoutKind)(NullableInt(reader, 6) ?? 1)));
			}
		}
		// Products are loaded after the tab reader is closed, because each tab needs its own query
		// on the same connection.
		tabs = tabs.Select(it => it with { Products = TabProducts(connection, it.Id, it.SourceType) }).ToList();

		var options = new List<PaymentOption>();
		using (var command = connection.CreateCommand())
		{
			command.CommandText = "SELECT system_name, display_name, type, ord, quick_access, shortcut, menu_access, foreign_currency_id FROM payment_options ORDER BY ord";
			using var reader = command.ExecuteReader();
			// Payment options are ordered by ord. A NULL display name shows the system name, a
			// NULL type becomes 0, and quick access is true only for 1.
			while (reader.Read()) options.Add(new(reader.GetString(0), NullableString(reader, 1) ?? reader.GetString(0),
				(PaymentOptionType)(NullableInt(reader, 2) ?? 0), NullableInt(reader, 3) ?? 0, NullableInt(reader, 4) == 1)
			{
				// An empty or whitespace-padded shortcut is stored as null or trimmed, so blank
				// shortcuts never bind.
				Shortcut = NullableString(reader, 5) is { Length: > 0 } shortcut ? shortcut.Trim() : null,
				IsMenuAccess = NullableInt(reader, 6) == 1,
				ForeignCurrencyId = NullableInt(reader, 7)
			});
		}

		// Toolbar buttons are grouped by toolbar and ordered by ord within each toolbar. The width
		// stays null when width_percent is NULL.
		var toolbars = new List<ToolbarButton>();
		using (var command = connection.CreateCommand())
		{
			command.CommandText = """
				SELECT toolbar, ord, caption, tooltip, background, text_color, width_percent, command, payment_option, is_direct, auto_complete,
					line_discount_type, park_position, fetch_position, tab_system_name, cost_markup, cost_scope, cost_ask
				FROM toolbar_buttons ORDER BY toolbar, ord
				""";
			using var reader = command.ExecuteReader();
			// Toolbar buttons reuse ScreenButton with a fixed 1x1 cell at 0,0; their place comes
			// from toolbar and ord instead. Note the column order: width (6) comes before tooltip
			// (3).
			while (reader.Read()) toolbars.Add(new(reader.GetInt32(0), reader.GetInt32(1),
				reader.IsDBNull(6) ? null : reader.GetDouble(6), NullableString(reader, 3),
				new()
				{
					Row = 0, Column = 0, RowSpan = 1, ColumnSpan = 1,
					Caption = NullableString(reader, 2) ?? "", BackgroundColor = NullableInt(reader, 4), TextColor = NullableInt(reader, 5),
					Command = (SaleScreenButtonCommandKind)reader.GetInt32(7), PaymentOptionSystemName = NullableString(reader, 8),
					IsDirect = NullableInt(reader, 9) == 1, AutomaticallyCompleteSale = NullableInt(reader, 10) == 1,
					LineDiscountType = NullableInt(reader, 11), ParkPosition = NullableInt(reader, 12), FetchPosition = NullableInt(reader, 13),
					ProductDashboardTabSystemName = NullableString(reader, 14),
					CostMarkupPercent = reader.IsDBNull(15) ? null : (decimal)reader.GetDouble(15),
					CostScope = NullableInt(reader, 16), AskCostMarkup = NullableInt(reader, 17) == 1
				}));
		}

		// The tab list passed here is the rebuilt one, carrying each tab's products.
		return new(buttons, numericKeyboard, tabs, options, toolbars);
	}

	/// <summary>
	/// Runs on the caller's open connection, so every tab's query shares it. The variants join
	/// never matches, so each hit has a null variant id and stock summed across all of the
	/// product's variants.
	/// </summary>
	private static List<ProductHit> TabProducts(SqliteConnection connection, int tabId, ProductDashboardSourceKind sourceType)
	{
		using var command = connection.CreateCommand();
		// Category tabs list every enabled product in the joined categories, with phased-out items
		// and items without an identifier last, capped at CategoryTabLimit. Product tabs keep
		// their stored order and include disabled products.
		command.CommandText = sourceType == ProductDashboardSourceKind.ProductCategory ? $"""
			{HitSelect}
			FROM tab_categories t
			JOIN products p ON p.category_id = t.category_id
			LEFT JOIN variants v ON 0 = 1
			LEFT JOIN price_values pv ON pv.product_id = p.id
			WHERE t.tab_id = $tab AND p.is_enabled = 1
			ORDER BY p.phased_out, p.identifier IS NULL, p.identifier, p.name
			LIMIT {CategoryTabLimit}
			""" : $"""
			{HitSelect}
			FROM tab_products t
			JOIN products p ON p.id = t.product_id
			LEFT JOIN variants v ON 0 = 1
			LEFT JOIN price_values pv ON pv.product_id = p.id
			WHERE t.tab_id = $tab
			ORDER BY t.ord
			""";
		// The same $tab parameter serves both query shapes.
		command.Parameters.AddWithValue("$tab", tabId);
		using var reader = command.ExecuteReader();
		var output = new List<ProductHit>();
		while (reader.Read()) output.Add(ReadHit(reader));
		return output;
	}

	/// <summary>
	/// Returns per-tab product shortcuts ordered by tab and then by the tab's own order. Each code
	/// is trimmed and upper-cased with the invariant culture, so " f2 " becomes "F2". A shortcut
	/// made only of spaces passes the SQL filter and becomes an empty string.
	/// </summary>
	public IReadOnlyList<ProductShortcut> ProductShortcuts()
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT tab_id, product_id, shortcut FROM tab_products WHERE shortcut IS NOT NULL AND shortcut <> '' ORDER BY tab_id, ord";
		using var reader = command.ExecuteReader();
		var output = new List<ProductShortcut>();
		while (reader.Read()) output.Add(new(reader.GetInt32(0), reader.GetInt32(1), reader.GetString(2).Trim().ToUpperInvariant()));
		return output;
	}

	/// <summary>
	/// Reads every setting in one category into a dictionary keyed by name. Each typed column is
	/// kept nullable, so a caller reads whichever value the setting uses. LoadLoyalty reads its
	/// conversion rates through this method.
	/// </summary>
	public IReadOnlyDictionary<string, SettingEntry> LoadSettings(string category)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT name, string_value, int_value, bool_value, decimal_value FROM settings WHERE category = $category";
		command.Parameters.AddWithValue("$category", category);
		using var reader = command.ExecuteReader();
		var output = new Dictionary<string, SettingEntry>();
		while (reader.Read())
		{
			// A later row with the same name replaces the earlier one. bool_value counts as true
			// only when it is exactly 1.
			output[reader.GetString(0)] = new(NullableString(reader, 1), NullableInt(reader, 2),
				reader.IsDBNull(3) ? null : reader.GetInt64(3) == 1, NullableDecimal(reader, 4));
		}
		return output;
	}

	/// <summary>
	/// Built once in the constructor and reused by every Open call.
	/// </summary>
	private readonly string _connectionString;
	/// <summary>
	/// Receives a Mark call carrying the caller's name each time a connection opens.
	/// </summary>
	private UiStall _stall;

	/// <summary>
	/// ReadWrite mode opens an existing database file without creating one, so a missing snapshot
	/// file makes the first Open throw instead of producing an empty database. The constructor
	/// itself does not touch the file.
	/// </summary>
	public SnapshotCatalog(string path, UiStall stall)
	{
		_stall = stall;
		_connectionString = new SqliteConnectionStringBuilder
		{
			DataSource = path, Mode = SqliteOpenMode.ReadWrite
		}.ToString();
	}

	/// <summary>
	/// Counts products, barcodes and discounts on one connection, with a full COUNT(*) on each
	/// table.
	/// </summary>
	public CatalogInfo GetInfo()
	{
		using var connection = Open();
		return new(Count(connection, "products"), Count(connection, "barcodes"), Count(connection, "discounts"));
	}

	/// <summary>
	/// Returns the meta value for a key. The result is null when no row exists, when the value is
	/// NULL, or when the stored value is not text, because the as string cast drops other types.
	/// </summary>
	public string? ReadMeta(string key)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT value FROM meta WHERE key = $key";
		command.Parameters.AddWithValue("$key", key);
		return command.ExecuteScalar() as string;
	}

	/// <summary>
	/// Null when the meta key is missing or the value is not an invariant-culture integer.
	/// </summary>
	public int? StockOrganizationalUnitId => int.TryParse(ReadMeta("stock_ou"),
		NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : null;

	/// <summary>
	/// Follows the same null rules as ReadMeta: an unknown id or a non-text name gives null.
	/// </summary>
	public string? StoreName(int organizationalUnitId)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT name FROM org_units WHERE id = $id";
		command.Parameters.AddWithValue("$id", organizationalUnitId);
		return command.ExecuteScalar() as string;
	}

	/// <summary>
	/// CallerMemberName passes the calling method's name to the stall tracker before the connection
	/// opens.
	/// </summary>
	private SqliteConnection Open(
		[CallerMemberName] string caller = "")
	{
		_stall.Mark(caller, @"E:\Git\cr_offlinepos\PointOfSale\OfflinePos\Store\SnapshotCatalog.cs");
		// Each call gets a new connection, which the calling method owns and disposes with using.
		var connection = new SqliteConnection(_connectionString);
		connection.Open();
		return connection;
	}

	private static long Count(SqliteConnection connection, string table)
	{
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT COUNT(*) FROM " + table;
		// COUNT(*) always returns one integer row, so the cast cannot see null. The table name is
		// joined into the SQL text directly; only constant names are passed in this class.
		return (long)command.ExecuteScalar()!;
	}

	/// <summary>
	/// Runs a query that takes one $id parameter and returns its first column as ints in row order.
	/// GetProduct calls it for tag and supplier ids while its own reader is still open on the same
	/// connection.
	/// </summary>
	private static List<int> Ids(SqliteConnection connection, string sql, int id)
	{
		using var command = connection.CreateCommand();
		command.CommandText = sql;
		command.Parameters.AddWithValue("$id", id);
		using var reader = command.ExecuteReader();
		var ids = new List<int>();
		while (reader.Read()) ids.Add(reader.GetInt32(0));
		return ids;
	}

	/// <summary>
	/// A missing property gives an empty list. A property that is present but not an array makes
	/// EnumerateArray throw.
	/// </summary>
	private static List<T> List<T>(System.Text.Json.JsonElement element, string name, Func<System.Text.Json.JsonElement, T> map)
	{
		if (!element.TryGetProperty(name, out var array)) return [];
		// The array enumerator is disposed only after ToList has materialised every mapped
		// element.
		using var enumerator = array.EnumerateArray();
		return enumerator.Select(map).ToList();
	}

	/// <summary>
	/// A property with a non-number value, including JSON null, is read as absent rather than
	/// throwing.
	/// </summary>
	private static int? OptionalInt(System.Text.Json.JsonElement element, string name) =>
		element.TryGetProperty(name, out var value) && value.ValueKind == System.Text.Json.JsonValueKind.Number ? value.GetInt32() : null;

	/// <summary>
	/// A property with any non-string value, including JSON null or a number, reads as absent.
	/// </summary>
	private static string? OptionalString(System.Text.Json.JsonElement element, string name) =>
		element.TryGetProperty(name, out var value) && value.ValueKind == System.Text.Json.JsonValueKind.String ? value.GetString() : null;

	/// <summary>
	/// These helpers map SQL NULL to a C# null and otherwise defer to the reader's typed getter.
	/// </summary>
	private static int? NullableInt(DbDataReader reader, int ordinal) => reader.IsDBNull(ordinal) ? null : reader.GetInt32(ordinal);
	private static decimal? NullableDecimal(DbDataReader reader, int ordinal) => reader.IsDBNull(ordinal) ? null : reader.GetDecimal(ordinal);
	private static string? NullableString(DbDataReader reader, int ordinal) => reader.IsDBNull(ordinal) ? null : reader.GetString(ordinal);

	/// <summary>
	/// Looks up one customer by id with no enabled filter, so disabled customers are still found.
	/// When no row matches, the result is null.
	/// </summary>
	public CustomerInfo? FindCustomer(int id)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = """
			SELECT c.id, c.name, c.kind, c.phone, c.email, c.address, c.postal_code, c.city, c.debtor_category, c.use_cost_prices,
				c.balance, c.last_sale, c.loyalty_points
			FROM customers c WHERE c.id = $id
			""";
		command.Parameters.AddWithValue("$id", id);
		using var reader = command.ExecuteReader();
		return reader.Read() ? Customer(reader) : null;
	}

	/// <summary>Customer lookup by phone: the most recently used customer whose phone ends with the given digits.</summary>
	public CustomerInfo? FindCustomerByPhone(string lastEightDigits)
	{
		// Spaces, dashes and plus signs are removed from the stored phone before the suffix match,
		// so a stored "+1 234-567 890" becomes 1234567890 and matches the digits 34567890.
		// Disabled customers are skipped, with a NULL is_enabled counting as enabled. Among
		// several matches, the one with the latest last_sale wins.
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = """
			SELECT c.id, c.name, c.kind, c.phone, c.email, c.address, c.postal_code, c.city, c.debtor_category, c.use_cost_prices,
				c.balance, c.last_sale, c.loyalty_points
			FROM customers c WHERE c.is_enabled IS NOT 0 AND c.phone IS NOT NULL
				AND replace(replace(replace(c.phone, ' ', ''), '-', ''), '+', '') LIKE '%' || $digits ORDER BY c.last_sale DESC LIMIT 1
			""";
		command.Parameters.AddWithValue("$digits", lastEightDigits);
		using var reader = command.ExecuteReader();
		return reader.Read() ? Customer(reader) : null;
	}

	/// <summary>
	/// Returns enabled customers with the most recent sale first, then by name. Customers with no
	/// last_sale come after all dated ones, because SQLite sorts NULL lowest. The limit is bound as
	/// a parameter, and SQLite treats a negative LIMIT as no limit.
	/// </summary>
	public IReadOnlyList<CustomerInfo> BrowseCustomers(int limit)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = """
			SELECT c.id, c.name, c.kind, c.phone, c.email, c.address, c.postal_code, c.city, c.debtor_category, c.use_cost_prices,
				c.balance, c.last_sale, c.loyalty_points
			FROM customers c WHERE c.is_enabled IS NOT 0 ORDER BY c.last_sale DESC, c.name LIMIT $limit
			""";
		command.Parameters.AddWithValue("$limit", limit);
		using var reader = command.ExecuteReader();
		var output = new List<CustomerInfo>();
		while (reader.Read()) output.Add(Customer(reader));
		return output;
	}

	public IReadOnlyList<CustomerInfo> SearchCustomers(string text, int limit)
	{
		// Each word becomes a quoted FTS5 prefix term with its double quotes removed, so user
		// input cannot inject MATCH syntax. For example, ab "c becomes "ab"* "c"*. Terms joined by
		// spaces must all match.
		var parameters = text.Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
			.Select(it => "\"" + it.Replace("\"", "") + "\"*").ToList();
		// Whitespace-only input returns nothing rather than running an empty MATCH.
		if (parameters.Count == 0) return [];
		// The join relies on the customer_search rowid being the customer id. FTS rank orders the
		// best matches first, and the latest sale breaks ties.
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = """
			SELECT c.id, c.name, c.kind, c.phone, c.email, c.address, c.postal_code, c.city, c.debtor_category, c.use_cost_prices,
				c.balance, c.last_sale, c.loyalty_points
			FROM customer_search s
			JOIN customers c ON c.id = s.rowid
			WHERE customer_search MATCH $query AND c.is_enabled IS NOT 0
			ORDER BY rank, c.last_sale DESC
			LIMIT $limit
			""";
		command.Parameters.AddWithValue("$query", string.Join(" ", parameters));
		command.Parameters.AddWithValue("$limit", limit);
		using var reader = command.ExecuteReader();
		var output = new List<CustomerInfo>();
		while (reader.Read()) output.Add(Customer(reader));
		return output;
	}

	/// <summary>
	/// Maps the column order shared by all four customer queries. last_sale is text parsed with the
	/// invariant culture, and a value that does not parse throws. Kind is read as a non-null int.
	/// </summary>
	private static CustomerInfo Customer(SqliteDataReader reader) => new()
	{
		Id = reader.GetInt32(0), Name = NullableString(reader, 1) ?? "", Kind = reader.GetInt32(2),
		Phone = NullableString(reader, 3), Email = NullableString(reader, 4), Address = NullableString(reader, 5),
		PostalCode = NullableString(reader, 6), City = NullableString(reader, 7), DebtorCategory = NullableString(reader, 8),
		UseCostPrices = NullableInt(reader, 9) == 1, Balance = NullableDecimal(reader, 10),
		LastSale = reader.IsDBNull(11) ? null : DateTimeOffset.Parse(reader.GetString(11), CultureInfo.InvariantCulture),
		LoyaltyPoints = NullableInt(reader, 12)
	};

	/// <summary>
	/// Returns actor groups sorted by name, with a NULL name becoming an empty string.
	/// </summary>
	public IReadOnlyList<NamedItem> LoadActorGroups()
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT id, name FROM actor_groups ORDER BY name";
		using var reader = command.ExecuteReader();
		var output = new List<NamedItem>();
		while (reader.Read()) output.Add(new(reader.GetInt32(0), NullableString(reader, 1) ?? ""));
		return output;
	}

	/// <summary>
	/// Returns the group ids a customer belongs to as a set, so a duplicate link row collapses to
	/// one id. An unknown customer gives an empty set.
	/// </summary>
	public IReadOnlySet<int> CustomerGroups(int customerId)
	{
		using var connection = Open();
		return Ids(connection, "SELECT group_id FROM customer_groups WHERE customer_id = $id", customerId).ToHashSet();
	}

	/// <summary>
	/// Default locations come first, then locations by ascending priority and name. Location reads
	/// the five columns starting at ordinal 0.
	/// </summary>
	public IReadOnlyList<StoreLocation> StockLocations()
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT id, name, ou, priority, is_default FROM stock_locations ORDER BY is_default DESC, priority, name";
		using var reader = command.ExecuteReader();
		var output = new List<StoreLocation>();
		while (reader.Read()) output.Add(Location(reader, 0));
		return output;
	}

	/// <summary>
	/// Sums available stock per location for one product and variant. The IS comparison lets a null
	/// variantId match rows whose variant_id is NULL, while a given id matches only that variant.
	/// Locations with no stock row for the item are not listed.
	/// </summary>
	public IReadOnlyList<LocationStock> StockByLocation(int productId, int? variantId)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = """
			SELECT l.id, l.name, l.ou, l.priority, l.is_default, SUM(s.available)
			FROM location_stock s JOIN stock_locations l ON l.id = s.location_id
			WHERE s.product_id = $product AND s.variant_id IS $variant
			GROUP BY l.id
			""";
		command.Parameters.AddWithValue("$product", productId);
		command.Parameters.AddWithValue("$variant", (object?)variantId ?? DBNull.Value);
		using var reader = command.ExecuteReader();
		var output = new List<LocationStock>();
		while (reader.Read()) output.Add(new(Location(reader, 0), reader.GetDecimal(5)));
		return output;
	}

	/// <summary>
	/// Reads id, name, ou, priority and is_default starting at ordinal at. A NULL priority becomes
	/// 3, and is_default is true only for 1.
	/// </summary>
	private static StoreLocation Location(DbDataReader reader, int at) => new(reader.GetInt32(at),
		NullableString(reader, at + 1) ?? "", NullableInt(reader, at + 2), NullableInt(reader, at + 3) ?? 3, reader.GetInt64(at + 4) == 1);

	/// <summary>
	/// Upper bound on the products shown in a category tab. TabProducts writes it into the SQL
	/// text.
	/// </summary>
	public const int CategoryTabLimit = 300;

	const string CustomerSelect = """
		SELECT c.id, c.name, c.kind, c.phone, c.email, c.address, c.postal_code, c.city, c.debtor_category, c.use_cost_prices,
			c.balance, c.last_sale, c.loyalty_points
		FROM customers c
		""";

	/// <summary>
	/// Works out which supplement sets apply to a product or variant, then loads each set's
	/// options. Everything runs on one connection shared by the local functions.
	/// </summary>
	public IReadOnlyList<SupplementSet> SupplementSets(int productId, int? variantId)
	{
		using var connection = Open();

		// Reads one integer from a query with an $id parameter. No row, a NULL or a non-integer
		// value gives null.
		int? Scalar(string sql, int id)
		{
			using var command = connection.CreateCommand();
			command.CommandText = sql;
			command.Parameters.AddWithValue("$id", id);
			return command.ExecuteScalar() is long value ? (int)value : null;
		}

		// Loads the options of one set and returns a copy of the set that carries them. The name
		// is the product name plus a space and the variant name, so "Burger" with variant "Large"
		// gives "Burger Large", and no variant gives "Burger". The identifier prefers the
		// variant's.
		SupplementSet WithOptions(SupplementSet set)
		{
			using var command = connection.CreateCommand();
			command.CommandText = """
				SELECT o.id, o.product_id, o.variant_id, COALESCE(p.name, '') || COALESCE(' ' || v.name, ''), COALESCE(v.identifier, p.identifier),
					o.min_quantity, o.max_quantity, o.default_quantity, o.ord, o.custom_price
				FROM supplements o JOIN products p ON p.id = o.product_id LEFT JOIN variants v ON v.id = o.variant_id
				WHERE o.set_id = $set ORDER BY o.ord, o.id
				""";
			command.Parameters.AddWithValue("$set", set.Id);
			using var reader = command.ExecuteReader();
			var options = new List<SupplementOption>();
			while (reader.Read())
			{
				// A missing max defaults to 1, and a missing default quantity takes the min; for
				// example min NULL, max NULL, default NULL gives 0, 1, 0.
				var quantity = NullableInt(reader, 5) ?? 0;
				options.Add(new(reader.GetInt32(0), reader.GetInt32(1), NullableInt(reader, 2), reader.GetString(3), NullableString(reader, 4),
					quantity, NullableInt(reader, 6) ?? 1, NullableInt(reader, 7) ?? quantity,
					NullableInt(reader, 8) ?? 0, NullableDecimal(reader, 9)));
			}
			return set with { Options = options };
		}

		(int kind, int id)? link = null;
		// Mode 3 turns supplements off, mode 2 uses the variant's or product's own sets, and
		// anything else falls back to the next level: variant, then product, then category. A
		// missing mode counts as 1, which falls through.
		var variantMode = variantId is null ? 1 : Scalar("SELECT use_supplements_mode FROM variants WHERE id = $id", variantId.Value)
			?? 1;
		// Example: a variant with mode 1 and a product with mode 2 link the product's own sets as
		// kind 1. When both modes are NULL, the category is used, but only when its
		// use_supplements is 1.
		switch (variantMode)
		{
			case 3:
				return [];
			case 2:
				// Link kinds used in supplement_links: 1 = product, 2 = category, 3 = variant.
				link = (3, variantId!.Value);
				break;
			default:
				var productMode = Scalar("SELECT use_supplements_mode FROM products WHERE id = $id", productId) ?? 1;
				if (productMode == 3) return [];
				if (productMode == 2)
				{
					link = (1, productId);
					break;
				}

				var category = Scalar("SELECT category_id FROM products WHERE id = $id", productId);
				// A product without a category, or a category whose use_supplements is not exactly
				// 1, leaves link null, so no sets are returned.
				if (category is int categoryId && Scalar("SELECT use_supplements FROM product_categories WHERE id = $id", categoryId) == 1)
					link = (2, categoryId);
				break;
		}
		if (link is null) return [];
		var output = new List<SupplementSet>();
		using (var sets = connection.CreateCommand())
		{
			// Sets are ordered by the link's ord, then by set id. A NULL display name becomes
			// empty and a NULL ord becomes 0.
			sets.CommandText = """
				SELECT s.id, COALESCE(s.display_name, ''), l.ord FROM supplement_links l JOIN supplement_sets s ON s.id = l.set_id
				WHERE l.kind = $kind AND l.ref_id = $ref ORDER BY l.ord, s.id
				""";
			sets.Parameters.AddWithValue("$kind", link.Value.kind);
			sets.Parameters.AddWithValue("$ref", link.Value.id);
			using var setReader = sets.ExecuteReader();
			while (setReader.Read()) output.Add(new(setReader.GetInt32(0), setReader.GetString(1), NullableInt(setReader, 2) ?? 0, []));
		}
		// Sets with no options are dropped, so an empty set never reaches the caller.
		return output.Select(WithOptions).Where(it => it.Options.Count > 0).ToList();
	}

	/// <summary>
	/// Builds the loyalty setup in order. All link rows are read into memory first, then each
	/// program picks its own links from that list, and finally the rates and settings are added.
	/// </summary>
	public LoyaltySetup LoadLoyalty()
	{
		using var connection = Open();
		var links = new List<(int program, int kind, int? id, string? name)>();
		using (var command = connection.CreateCommand())
		{
			command.CommandText = "SELECT program_id, kind, ref_id, ref_name FROM loyalty_links";
			using var reader = command.ExecuteReader();
			while (reader.Read()) links.Add((reader.GetInt32(0), reader.GetInt32(1), NullableInt(reader, 2), NullableString(reader, 3)));
		}

		// Kinds 1 to 4 carry numeric ids, and each kind reaches the program as its own set. Links
		// with a NULL id are skipped.
		IReadOnlySet<int> LinkIds(int program, int kind) => links.Where(it => it.program == program && it.kind == kind && it.id is not null)
			.Select(it => it.id!.Value).ToHashSet();
		var programs = new List<LoyaltyProgram>();
		using (var command = connection.CreateCommand())
		{
			command.CommandText = "SELECT id, COALESCE(display_name, system_name), from_date, to_date FROM loyalty_programs";
			using var reader = command.ExecuteReader();
			// The program name prefers display_name, then system_name, then an empty string.
			// from_date and to_date are parsed with the invariant culture; a NULL gives null, and
			// text that does not parse throws.
			while (reader.Read())
			{
				// Kind 5 links carry names rather than ids, collected into a set that compares
				// with ordinal, case-sensitive rules.
				var id = reader.GetInt32(0);
				programs.Add(new(id, NullableString(reader, 1) ?? "",
					reader.IsDBNull(2) ? null : DateTimeOffset.Parse(reader.GetString(2), CultureInfo.InvariantCulture),
					reader.IsDBNull(3) ? null : DateTimeOffset.Parse(reader.GetString(3), CultureInfo.InvariantCulture),
					LinkIds(id, 1), LinkIds(id, 2), LinkIds(id, 3), LinkIds(id, 4),
					links.Where(it => it.program == id && it.kind == 5 && it.name is not null).Select(it => it.name!)
						.ToHashSet(StringComparer.Ordinal)));
			}
		}

		var amountRates = new Dictionary<int, int>();
		var pointsRates = new Dictionary<int, int>();
		using (var command = connection.CreateCommand())
		{
			// Rate kind 1 goes into amountRates and every other kind into pointsRates, keyed by
			// id. A later row that lands on the same dictionary and id overwrites the earlier one.
			command.CommandText = "SELECT kind, id, amount_per_point FROM loyalty_rates";
			using var reader = command.ExecuteReader();
			while (reader.Read()) (reader.GetInt32(0) == 1 ? amountRates : pointsRates)[reader.GetInt32(1)] = reader.GetInt32(2);
		}

		var settings = LoadSettings("LoyaltyPointsCategorySystemName");
		// Both conversion rates default to 10 when the setting or its int value is missing.
		return new(programs, amountRates, pointsRates,
			settings.GetValueOrDefault("LoyaltySettingDefaultAmountToPointsRate")?.IntValue ?? 10,
			settings.GetValueOrDefault("LoyaltySettingPointsToAmountRate")?.IntValue ?? 10);
	}

	/// <summary>
	/// Each discounts row holds one JSON definition. Rows come back in table order with no ORDER
	/// BY, and each definition carries its own Order value.
	/// </summary>
	public IReadOnlyList<DiscountDefinition> LoadDiscounts()
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT definition FROM discounts";
		using var reader = command.ExecuteReader();
		var output = new List<DiscountDefinition>();
		while (reader.Read())
		{
			// A malformed JSON definition, or one missing a required property, throws and stops
			// the whole load.
			using var document = System.Text.Json.JsonDocument.Parse(reader.GetString(0));
			output.Add(ToDefinition(document.RootElement));
		}
		return output;
	}

	/// <summary>
	/// Properties read with GetProperty are required and throw when absent or of the wrong type.
	/// Those read through OptionalString, OptionalInt or List fall back to empty or null. Both
	/// dates accept a missing or JSON null value as no bound. Amount combines Amount_Kind and
	/// Amount_Value into one value.
	/// </summary>
	private static DiscountDefinition ToDefinition(System.Text.Json.JsonElement d) => new()
	{
		Id = d.GetProperty("Id").GetInt32(), SystemName = OptionalString(d, "SystemName") ?? "",
		DisplayName = OptionalString(d, "DisplayName") ?? "", Order = d.GetProperty("Order").GetInt32(),
		Kind = (DiscountKind)d.GetProperty("Kind").GetInt32(),
		CalculationKind = (DiscountCalculationKind)d.GetProperty("CalculationKind").GetInt32(),
		Amount = new((DiscountAmountKind)d.GetProperty("Amount_Kind").GetInt32(), d.GetProperty("Amount_Value").GetDecimal()),
		QuantityCondition = OptionalInt(d, "QuantityCondition"), PaymentQuantity = OptionalInt(d, "PaymentQuantity"),
		FromDate = d.TryGetProperty("FromDate", out var from) && from.ValueKind != System.Text.Json.JsonValueKind.Null ? from.GetDateTimeOffset() : null,
		ToDate = d.TryGetProperty("ToDate", out var to) && to.ValueKind != System.Text.Json.JsonValueKind.Null ? to.GetDateTimeOffset() : null,
		IsManual = d.GetProperty("IsManual").GetBoolean(),
		IsAlwaysApplicable = d.GetProperty("IsAlwaysApplicable").GetBoolean(),
		IsApplicableForIntervalPrice = d.GetProperty("IsApplicableForIntervalPrice").GetBoolean(),
		ActorGroupId = OptionalInt(d, "ActorGroupId"),
		Products = List(d, "Products", it => new DiscountProductRef(it.GetProperty("ProductId").GetInt32(), OptionalInt(it, "VariantId"))),
		ExcludedProducts = List(d, "ExcludedProducts", it => new DiscountProductRef(it.GetProperty("ProductId").GetInt32(), OptionalInt(it, "VariantId"))),
		ProductCategoryIds = List(d, "Categories", it => it.GetProperty("ProductCategoryId").GetInt32()),
		ExcludedProductCategoryIds = List(d, "ExcludedCategories", it => it.GetProperty("ProductCategoryId").GetInt32()),
		SearchTagIds = List(d, "Tags", it => it.GetProperty("SearchTagId").GetInt32()),
		CommunicationWorkflowTypeIds = List(d, "WorkflowTypes", it => it.GetProperty("CommunicationWorkflowTypeId").GetInt32()),
		SupplierActorIds = List(d, "Suppliers", it => it.GetProperty("ActorId").GetInt32()),
		CustomerActorIds = List(d, "Customers", it => it.GetProperty("ActorId").GetInt32()),
		DebtorCategorySystemNames = List(d, "DebtorCategories", it => it.GetProperty("DebtorCategorySystemName").GetString() ?? "")
	};

	/// <summary>
	/// Returns the product ids that have any gift-card type. Rows with no product are skipped, and
	/// DISTINCT together with the set removes repeats.
	/// </summary>
	public IReadOnlySet<int> GiftCardProductIds()
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT DISTINCT product_id FROM gift_card_types WHERE product_id IS NOT NULL";
		using var reader = command.ExecuteReader();
		var output = new HashSet<int>();
		while (reader.Read()) output.Add(reader.GetInt32(0));
		return output;
	}

	/// <summary>
	/// A NULL display name shows the system name. The list is sorted by display_name, and ascending
	/// order in SQLite puts NULL values first.
	/// </summary>
	public IReadOnlyList<ProductAttributeInfo> ProductAttributes()
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT id, system_name, display_name, kind FROM product_attributes ORDER BY display_name";
		using var reader = command.ExecuteReader();
		var output = new List<ProductAttributeInfo>();
		while (reader.Read()) output.Add(new(reader.GetInt32(0), reader.GetString(1), NullableString(reader, 2) ?? reader.GetString(1),
			(ProductAttributeKind)reader.GetInt32(3)));
		return output;
	}

	/// <summary>
	/// Fills the category name, attribute values and stock limits for a batch of products, using
	/// three IN queries on one connection. Every requested id gets an entry even when the product
	/// has no rows, so callers can index the result directly.
	/// </summary>
	public IReadOnlyDictionary<int, ProductTableExtras> TableExtras(IReadOnlyCollection<int> productIds)
	{
		// The id list is built from ints only, so it can be joined into the IN clause. Duplicates
		// are removed, and an empty input returns without opening a connection.
		var output = productIds.Distinct().ToDictionary(it => it, _ => new ProductTableExtras());
		if (output.Count == 0) return output;
		var ids = string.Join(",", output.Keys);
		using var connection = Open();
		using (var command = connection.CreateCommand())
		{
			command.CommandText = "SELECT p.id, c.display_name FROM products p LEFT JOIN product_categories c ON c.id = p.category_id WHERE p.id IN (" + ids + ")";
			using var reader = command.ExecuteReader();
			while (reader.Read()) output[reader.GetInt32(0)].Category = NullableString(reader, 1);
		}
		using (var command = connection.CreateCommand())
		{
			// Each attribute value is keyed by attribute id, and a later row for the same product
			// and attribute overwrites the earlier one. The number column is read as a double.
			command.CommandText = "SELECT product_id, attribute_id, text, number FROM product_attribute_values WHERE product_id IN (" + ids + ")";
			using var reader = command.ExecuteReader();
			while (reader.Read()) output[reader.GetInt32(0)].Attributes[reader.GetInt32(1)] =
				new(NullableString(reader, 2), reader.IsDBNull(3) ? null : reader.GetDouble(3));
		}
		using (var command = connection.CreateCommand())
		{
			// Min and max quantities are stored as REAL and converted to decimal. A later row for
			// the same product overwrites the earlier values.
			command.CommandText = "SELECT product_id, min_quantity, max_quantity, location FROM product_stock_info WHERE product_id IN (" + ids + ")";
			using var reader = command.ExecuteReader();
			while (reader.Read())
			{
				var row = output[reader.GetInt32(0)];
				row.MinQuantity = reader.IsDBNull(1) ? null : (decimal)reader.GetDouble(1);
				row.MaxQuantity = reader.IsDBNull(2) ? null : (decimal)reader.GetDouble(2);
				row.Location = NullableString(reader, 3);
			}
		}
		return output;
	}

	/// <summary>
	/// Returns null when the product has no gift-card type. A NULL display name gets a fixed
	/// fallback, a NULL amount stays null, and multiple withdraws is true only for 1.
	/// </summary>
	public GiftCardType? FindGiftCardType(int productId)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT type_id, display_name, amount, multiple_withdraws FROM gift_card_types WHERE product_id = $id";
		command.Parameters.AddWithValue("$id", productId);
		using var reader = command.ExecuteReader();
		// Only the first matching gift-card type is used when a product has several.
		return !reader.Read() ? null : new(reader.GetInt32(0), NullableString(reader, 1) ?? "Gavekort", NullableDecimal(reader, 2),
			NullableInt(reader, 3) == 1, productId);
	}

	public string? FirstBarcode(int productId, int? variantId)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		// A variant-specific barcode wins over a product-wide one, then the longest code. When
		// variantId is null, "variant_id = NULL" never matches, so only product-wide codes are
		// returned.
		command.CommandText = """
			SELECT code FROM barcodes
			WHERE product_id = $product AND (variant_id = $variant OR variant_id IS NULL)
			ORDER BY CASE WHEN variant_id IS NULL THEN 1 ELSE 0 END, LENGTH(code) DESC
			LIMIT 1
			""";
		command.Parameters.AddWithValue("$product", productId);
		command.Parameters.AddWithValue("$variant", (object?)variantId ?? DBNull.Value);
		// When no barcode matches, the result is null.
		return command.ExecuteScalar() as string;
	}

	/// <summary>
	/// Returns a product's instances. A null variantId lists instances of every variant, while a
	/// given id keeps only that variant. Rows are ordered by the first non-null of serial number,
	/// identifier and registration number.
	/// </summary>
	public IReadOnlyList<ProductInstanceOption> Instances(int productId, int? variantId)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = """
			SELECT id, product_id, variant_id, serial_number, identifier, registration_number, display_name, is_used, sales_price
			FROM instances WHERE product_id = $product AND ($variant IS NULL OR variant_id = $variant)
			ORDER BY COALESCE(serial_number, identifier, registration_number)
			""";
		command.Parameters.AddWithValue("$product", productId);
		command.Parameters.AddWithValue("$variant", (object?)variantId ?? DBNull.Value);
		return ReadInstances(command);
	}

	/// <summary>
	/// Finds an instance by a scanned code after trimming it. LIMIT 2 is enough to tell one match
	/// from several: exactly one match is returned, while no match or an ambiguous code gives null.
	/// </summary>
	public ProductInstanceOption? FindInstance(string code)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = """
			SELECT id, product_id, variant_id, serial_number, identifier, registration_number, display_name, is_used, sales_price
			FROM instances
			WHERE barcode = $code OR serial_number = $code COLLATE NOCASE OR identifier = $code COLLATE NOCASE
				OR registration_number = $code COLLATE NOCASE
			LIMIT 2
			""";
		// The barcode comparison is case-sensitive, while serial, identifier and registration
		// number ignore case.
		command.Parameters.AddWithValue("$code", code.Trim());
		var matches = ReadInstances(command);
		return matches.Count == 1 ? matches[0] : null;
	}

	/// <summary>
	/// Executes the already prepared command and maps its rows, so the command must select the nine
	/// instance columns in this order. is_used is true only for 1.
	/// </summary>
	private static List<ProductInstanceOption> ReadInstances(SqliteCommand command)
	{
		using var reader = command.ExecuteReader();
		var output = new List<ProductInstanceOption>();
		while (reader.Read()) output.Add(new(reader.GetInt32(0), reader.GetInt32(1), NullableInt(reader, 2), NullableString(reader, 3),
			NullableString(reader, 4), NullableString(reader, 5), NullableString(reader, 6), NullableInt(reader, 7) == 1,
			NullableDecimal(reader, 8)));
		return output;
	}

	/// <summary>Enabled grouped products that contain the given product as a part, each with all of its parts.</summary>
	public IReadOnlyList<(int GroupId, IReadOnlyList<GroupedPart> Parts)> GroupedProductsWith(int productId, int? variantId)
	{
		// The inner query finds groups that hold this product as a part with a positive quantity.
		// A part row with no variant matches any variant, and a null variantId matches any part
		// variant. The outer query then returns every part of those groups, including
		// zero-quantity parts, and only for groups whose own product is enabled.
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = """
			SELECT g.product_id, g.part_product_id, g.part_variant_id, g.quantity, g.print_needed
			FROM grouped_parts g
			JOIN products p ON p.id = g.product_id AND p.is_enabled = 1
			WHERE g.product_id IN (SELECT x.product_id FROM grouped_parts x
				WHERE x.part_product_id = $product AND (x.part_variant_id IS NULL OR $variant IS NULL OR x.part_variant_id = $variant) AND x.quantity > 0)
			ORDER BY g.product_id
			""";
		command.Parameters.AddWithValue("$product", productId);
		command.Parameters.AddWithValue("$variant", (object?)variantId ?? DBNull.Value);
		using var reader = command.ExecuteReader();
		var rows = new List<(int GroupId, GroupedPart Part)>();
		while (reader.Read()) rows.Add((reader.GetInt32(0), new(reader.GetInt32(1), NullableInt(reader, 2), reader.GetDecimal(3), NullableInt(reader, 4) == 1)));
		// GroupBy keeps the first-seen order of the groups, which follows ORDER BY g.product_id.
		return rows.GroupBy(it => it.GroupId).Select(it => (it.Key, (IReadOnlyList<GroupedPart>)it.Select(part => part.Part).ToList())).ToList();
	}

	/// <summary>
	/// Looks up one product by id without an enabled filter. The variants join never matches, so
	/// the hit has a null variant id and stock summed across all variants. An unknown id gives
	/// null.
	/// </summary>
	public ProductHit? FindProduct(int productId)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = $"""
			{HitSelect}
			FROM products p
			LEFT JOIN variants v ON 1 = 0
			LEFT JOIN price_values pv ON pv.product_id = p.id
			WHERE p.id = $id
			LIMIT 1
			""";
		command.Parameters.AddWithValue("$id", productId);
		using var reader = command.ExecuteReader();
		return reader.Read() ? ReadHit(reader) : null;
	}

	/// <summary>
	/// The variant comes from the barcode row, so a variant barcode returns a hit with that
	/// variant's id, name and identifier and with stock for that variant only. The code is trimmed
	/// and compared exactly, and when several rows match, LIMIT 1 takes the first one SQLite
	/// returns.
	/// </summary>
	public ProductHit? FindByBarcode(string code)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = $"""
			{HitSelect}
			FROM barcodes b
			JOIN products p ON p.id = b.product_id
			LEFT JOIN variants v ON v.id = b.variant_id
			LEFT JOIN price_values pv ON pv.product_id = p.id
			WHERE b.code = $code
			LIMIT 1
			""";
		command.Parameters.AddWithValue("$code", code.Trim());
		using var reader = command.ExecuteReader();
		return reader.Read() ? ReadHit(reader) : null;
	}

	/// <summary>
	/// Runs a full-text product search with the same quoting as SearchCustomers: each word becomes
	/// a quoted prefix term, and every term must match. Current products come before phased-out
	/// ones, then results follow FTS rank. The enabled filter defaults to enabled products only,
	/// and false returns only disabled ones.
	/// </summary>
	public IReadOnlyList<ProductHit> Search(string text, int limit = 40, CancellationToken cancellation = default, bool? enabled = true)
	{
		var parameters = text.Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
			.Select(it => "\"" + it.Replace("\"", "") + "\"*").ToList();
		if (parameters.Count == 0) return [];
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = $"""
			{HitSelect}
			FROM product_search s
			JOIN products p ON p.id = s.rowid
			LEFT JOIN variants v ON 0 = 1
			LEFT JOIN price_values pv ON pv.product_id = p.id
			WHERE product_search MATCH $query AND ($enabled IS NULL OR p.is_enabled = $enabled)
			ORDER BY p.phased_out, rank
			LIMIT $limit
			""";
		command.Parameters.AddWithValue("$query", string.Join(" ", parameters));
		// A null enabled filter returns enabled and disabled products alike.
		command.Parameters.AddWithValue("$enabled", enabled is null ? DBNull.Value : enabled.Value ? 1 : 0);
		command.Parameters.AddWithValue("$limit", limit);
		// Cancelling interrupts the running SQLite statement; the resulting SqliteException is
		// rethrown as OperationCanceledException only when cancellation was actually requested.
		using var registration = cancellation.Register(command.Cancel);
		try
		{
			using var reader = command.ExecuteReader();
			var output = new List<ProductHit>();
			while (reader.Read()) output.Add(ReadHit(reader));
			return output;
		}
		catch (Microsoft.Data.Sqlite.SqliteException) when (cancellation.IsCancellationRequested)
		{
			throw new OperationCanceledException(cancellation);
		}
	}

	/// <summary>
	/// Returns product categories sorted by the shown name, where a NULL display name is replaced
	/// by a fallback built from the id.
	/// </summary>
	public IReadOnlyList<NamedItem> ProductCategories()
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = "SELECT id, COALESCE(display_name, 'Kategori ' || id) FROM product_categories ORDER BY 2";
		using var reader = command.ExecuteReader();
		var output = new List<NamedItem>();
		while (reader.Read()) output.Add(new(reader.GetInt32(0), reader.GetString(1)));
		return output;
	}

	/// <summary>
	/// Lists products without a search term, with current products before phased-out ones and then
	/// by name. The enabled filter works as in Search.
	/// </summary>
	public IReadOnlyList<ProductHit> Browse(int limit, bool? enabled = true)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = $"""
			{HitSelect}
			FROM products p
			LEFT JOIN variants v ON 0 = 1
			LEFT JOIN price_values pv ON pv.product_id = p.id
			WHERE ($enabled IS NULL OR p.is_enabled = $enabled)
			ORDER BY p.phased_out, p.name
			LIMIT $limit
			""";
		command.Parameters.AddWithValue("$limit", limit);
		command.Parameters.AddWithValue("$enabled", enabled is null ? DBNull.Value : enabled.Value ? 1 : 0);
		using var reader = command.ExecuteReader();
		var output = new List<ProductHit>();
		while (reader.Read()) output.Add(ReadHit(reader));
		return output;
	}

	/// <summary>
	/// Returns a product's variants sorted by name, each with stock summed for that variant only. A
	/// variant with no stock rows gets null stock rather than zero.
	/// </summary>
	public IReadOnlyList<VariantOption> GetVariants(int productId)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = """
			SELECT v.id, v.name, v.identifier, (SELECT SUM(available) FROM stock s WHERE s.product_id = v.product_id AND s.variant_id = v.id)
			FROM variants v WHERE v.product_id = $id ORDER BY v.name
			""";
		command.Parameters.AddWithValue("$id", productId);
		using var reader = command.ExecuteReader();
		var output = new List<VariantOption>();
		while (reader.Read()) output.Add(new(reader.GetInt32(0), NullableString(reader, 1) ?? "",
			NullableString(reader, 2), NullableDecimal(reader, 3)));
		return output;
	}

	/// <summary>
	/// Loads everything a sale line needs for one product and optional variant in one wide row,
	/// read by fixed ordinals that follow the SELECT order. The variant is joined on $variant
	/// alone, so a null variantId leaves every variant column NULL.
	/// </summary>
	public CatalogProduct GetProduct(int productId, int? variantId)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		command.CommandText = """
			SELECT p.name, p.category_id, p.cost_price, p.manufacturer_actor_id, p.fractional_quantity,
				v.name, v.cost_price,
				pv.sales_amount, pv.ordinal_amount, pv.sales_type_id, pv.ordinal_type_id, pv.has_sales_price, pv.is_interval,
				pv.sales_price_quantity, pv.apply_as_discount, pv.behavior, pv.product_id,
				(SELECT SUM(available) FROM stock s WHERE s.product_id = p.id AND s.variant_id IS $variant),
				COALESCE(v.identifier, p.identifier),
				CASE p.sold_without_vat_mode WHEN 1 THEN 1 WHEN 2 THEN 0 ELSE COALESCE(ca.sold_without_vat, 0) END,
				ca.sales_account, ca.vat_rate, ca.vat_account, ca.novat_sales_account, ca.novat_vat_rate, ca.novat_vat_account,
				ca.category_id,
				p.composition_mode, pc.force_composition,
				p.instances_mode, pc.instances_supported, EXISTS (SELECT 1 FROM gift_card_types g WHERE g.product_id = p.id),
				pc.customer_needed, pc.cannot_be_booked, pc.sale_information, p.image_id,
				p.price_change_mode, pc.price_change_allowed, p.user_defined_price,
				p.phased_out, p.phased_out_at, p.phased_out_replace_product_id, EXISTS (SELECT 1 FROM stock_products sp WHERE sp.product_id = p.id),
				p.kind
			FROM products p
			LEFT JOIN variants v ON v.id = $variant
			LEFT JOIN price_values pv ON pv.product_id = p.id
			LEFT JOIN category_accounts ca ON ca.category_id = p.category_id
			LEFT JOIN product_categories pc ON pc.id = p.category_id
			WHERE p.id = $id
			""";
		command.Parameters.AddWithValue("$id", productId);
		// The same $variant value drives the stock subquery through IS, so a null variantId sums
		// only stock rows whose variant_id is NULL.
		command.Parameters.AddWithValue("$variant", (object?)variantId ?? DBNull.Value);
		using var reader = command.ExecuteReader();
		// A product that is not in the snapshot throws instead of returning null.
		if (!reader.Read()) throw new InvalidOperationException($"Product {productId} is not in the snapshot");
		// Several flags resolve a product mode against its category: mode 1 forces true, mode 2
		// forces false, and any other value falls back to the category column. For example,
		// composition_mode NULL with force_composition 1 prints a kitchen ticket.
		// user_defined_price 1 allows price change outright; otherwise a NULL price_change_allowed
		// counts as allowed. RequiresInstance is false for gift-card products. A NULL kind counts
		// as a stock kind. PriceValue is null when no price_values row joined.
		return new()
		{
			ProductId = productId, VariantId = variantId, Name = NullableString(reader, 0) ?? "",
			VariantName = NullableString(reader, 5), Identifier = NullableString(reader, 18),
			IsFractionalQuantityAllowed = reader.GetInt64(4) == 1, ProductCostPrice = NullableDecimal(reader, 2),
			VariantCostPrice = NullableDecimal(reader, 6),
			Stock = NullableDecimal(reader, 17), Accounting = Accounting(reader),
			IsCustomerNeeded = NullableInt(reader, 32) == 1, CannotBeBooked = NullableInt(reader, 33) == 1,
			SaleInformation = NullableString(reader, 34) is { Length: > 0 } information ? information : null,
			ImageId = NullableInt(reader, 35), IsPhasedOut = NullableInt(reader, 39) == 1,
			PhasedOutAt = DateTimeOffset.TryParse(NullableString(reader, 40), CultureInfo.InvariantCulture,
				DateTimeStyles.None, out var phasedOut) ? phasedOut.LocalDateTime.Date : null,
			PhasedOutReplacementId = NullableInt(reader, 41), IsStockProduct = reader.GetInt64(42) == 1,
			IsStockKind = NullableInt(reader, 43) is null or 1,
			IsPriceChangeAllowed = NullableInt(reader, 38) == 1 || (NullableInt(reader, 36) is 1 or 2
				? NullableInt(reader, 36) == 1 : NullableInt(reader, 37) != 0),
			RequiresInstance = reader.GetInt64(31) == 0 && (NullableInt(reader, 29) is 1 or 2 ? NullableInt(reader, 29) == 1 : NullableInt(reader, 30) == 1),
			PrintsKitchenTicket = NullableInt(reader, 27) is 1 or 2 ? NullableInt(reader, 27) == 1 : NullableInt(reader, 28) == 1,
			PriceValue = reader.IsDBNull(16) ? null : new()
			{
				SalesPriceAmount = NullableDecimal(reader, 7), OrdinalSalesPriceAmount = NullableDecimal(reader, 8),
				SalesPriceTypeId = NullableInt(reader, 9), OrdinalSalesPriceTypeId = NullableInt(reader, 10),
				HasSalesPrice = reader.GetInt64(11) == 1, IsSalesPriceKindInterval = reader.GetInt64(12) == 1,
				SalesPriceQuantity = NullableDecimal(reader, 13), ApplyAsDiscount = !reader.IsDBNull(14) && reader.GetInt64(14) == 1,
				SuggestedNetPriceBehaviorKind = NullableInt(reader, 15) is int behavior ? (SuggestedNetPriceBehaviorKind)behavior : null
			},
			DiscountFacts = new()
			{
				ProductCategoryId = NullableInt(reader, 1) ?? 0,
				SearchTagIds = Ids(connection, "SELECT tag_id FROM product_tags WHERE product_id = $id", productId),
				SupplierActorIds = Ids(connection, "SELECT supplier_actor_id FROM product_suppliers WHERE product_id = $id", productId),
				ManufacturerActorId = NullableInt(reader, 3), CostPrice = NullableDecimal(reader, 2) ?? 0
			}
		};
	}

	/// <summary>
	/// Accounting needs a category_accounts row: a NULL ca.category_id (column 26) means no row
	/// joined, giving ProductAccounting.Unknown. Column 19 picks the no-VAT account set (23-25)
	/// over the normal one (20-22); the last argument is the normal vat_rate (21) in both cases.
	/// </summary>
	private static ProductAccounting Accounting(SqliteDataReader reader) => reader.IsDBNull(26) ? ProductAccounting.Unknown
		: reader.GetInt64(19) == 1
			? new(NullableString(reader, 23), NullableDecimal(reader, 24), NullableString(reader, 25), true, NullableDecimal(reader, 21))
			: new(NullableString(reader, 20), NullableDecimal(reader, 21), NullableString(reader, 22), false, NullableDecimal(reader, 21));

	/// <summary>
	/// Shared column list for ProductHit queries, read by ReadHit by ordinal, so column order here
	/// and in ReadHit must change together. Callers supply the FROM clause with aliases p, v and
	/// pv; "LEFT JOIN variants v ON 0 = 1" keeps v.id NULL so stock is summed over all variants.
	/// </summary>
	const string HitSelect = """
		SELECT p.id, v.id, p.name, v.name, COALESCE(v.identifier, p.identifier),
			COALESCE(CASE WHEN pv.apply_as_discount = 1 THEN pv.ordinal_amount ELSE pv.sales_amount END, pv.ordinal_amount),
			(SELECT SUM(available) FROM stock s WHERE s.product_id = p.id AND (v.id IS NULL OR s.variant_id = v.id)),
			EXISTS (SELECT 1 FROM variants x WHERE x.product_id = p.id),
			CASE WHEN pv.is_interval = 1 AND pv.apply_as_discount = 1 AND COALESCE(pv.sales_price_quantity, 1) > 0
				AND pv.sales_amount < pv.ordinal_amount THEN pv.sales_amount END,
			p.image_id, p.is_enabled
		""";

	/// <summary>
	/// A NULL is_enabled counts as enabled. Column 7 comes from EXISTS, which SQLite returns as 0
	/// or 1.
	/// </summary>
	private static ProductHit ReadHit(SqliteDataReader reader) => new(reader.GetInt32(0), NullableInt(reader, 1),
		reader.GetString(2), NullableString(reader, 3), NullableString(reader, 4),
		NullableDecimal(reader, 5), NullableDecimal(reader, 6), reader.GetInt64(7) == 1)
	{
		CampaignPrice = NullableDecimal(reader, 8), ImageId = NullableInt(reader, 9), IsEnabled = reader.IsDBNull(10) || reader.GetInt64(10) == 1
	};

	/// <summary>
	/// Lists enabled products of kind 1, optionally limited to the given categories, ordered by
	/// identifier with NULL identifiers first. The two EXISTS columns report whether the product
	/// has variants and whether it has any stock rows. Min and max come from product_stock_info as
	/// REAL converted to decimal.
	/// </summary>
	public IReadOnlyList<StockProduct> StockProducts(IReadOnlyCollection<int> categoryIds)
	{
		using var connection = Open();
		using var command = connection.CreateCommand();
		// The category ids are ints joined directly into the SQL. A null or empty collection means
		// no category filter.
		var categorySql = categoryIds is null || categoryIds.Count == 0 ? ""
			: "AND p.category_id IN (" + string.Join(",", categoryIds) + ")";
		command.CommandText = $"""
			SELECT p.id, p.identifier, COALESCE(p.name, ''), p.category_id, c.display_name, s.min_quantity, s.max_quantity,
				EXISTS (SELECT 1 FROM variants v WHERE v.product_id = p.id),
				EXISTS (SELECT 1 FROM stock st WHERE st.product_id = p.id)
			FROM products p
			LEFT JOIN product_categories c ON c.id = p.category_id
			LEFT JOIN product_stock_info s ON s.product_id = p.id
			WHERE p.kind = 1 AND p.is_enabled = 1 {categorySql}
			ORDER BY p.identifier
			""";
		using var reader = command.ExecuteReader();
		var output = new List<StockProduct>();
		// The SQL already turns a NULL name into an empty string, so GetString(2) never sees NULL.
		while (reader.Read()) output.Add(new(reader.GetInt32(0), reader.IsDBNull(1) ? null : reader.GetString(1), reader.GetString(2),
			reader.IsDBNull(3) ? null : reader.GetInt32(3), reader.IsDBNull(4) ? null : reader.GetString(4),
			reader.IsDBNull(5) ? null : (decimal)reader.GetDouble(5), reader.IsDBNull(6) ? null : (decimal)reader.GetDouble(6),
			reader.GetInt64(7) == 1, reader.GetInt64(8) == 1));
		return output;
	}
}
