/*
 * Builds per-series monthly sales histories for one tenant's schema from its stock ledger,
 * covering each full month from the window start up to the month before asOf. LoadAsync runs four
 * sequential queries on one connection through ReadAsync: sold quantity per month, opening stock
 * and first entry date, daily stock deltas, and product data. The second and third queries keep
 * only series the first one found, so the sales dictionary must be filled first. The results are
 * then merged in memory into one MinMaxItem per series, with months that have no sales set to
 * zero.
 */
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Common.Analysis;

/// <summary>Loads the min/max-relevant slice of one tenant's stock ledger through M-1.</summary>
public sealed class SaperaSalesHistoryLoader
{
  private string connectionString;
  private string schema;

  /// <summary>
  /// Sale source types whose StockEntries count as sold consumption. Refund and return items are
  /// included, so they reduce the sold quantity of their month.
  /// </summary>
  private const string SaleSourceTypes = "('InvoiceItem','SaleOrderItem','SaleItem','SaleRefundItem','SaleReturnItem')";

  /// <summary>
  /// Series key (OuId, ProductId, VariantId); VariantId 0 = base product.
  /// </summary>
  private readonly record struct Key(int OuId, int ProductId, int VariantId);

  /// <summary>
  /// Stores both values unchecked; the schema is only validated when LoadAsync runs.
  /// </summary>
  public SaperaSalesHistoryLoader(string connectionString, string schema)
  {
    this.connectionString = connectionString;
    this.schema = schema;
  }

  public async Task<IReadOnlyList<MinMaxItem>> LoadAsync(DateTime from, DateTime asOf, CancellationToken cancellationToken)
  {
    // The schema is spliced into the SQL text because an identifier cannot be passed as a
    // parameter, so only names of the form Tenant_ plus digits are accepted.
    if (!Regex.IsMatch(schema, @"^Tenant_\d+$"))
      throw new ArgumentException($"Not a tenant schema: {schema}");

    // One connection serves all four queries; each reader is disposed inside ReadAsync before the
    // next command starts.
    await using var connection = new SqlConnection(connectionString);
    await connection.OpenAsync(cancellationToken);

    // 1. sold per (OU, product, variant, month) -- consumption is negative count
    var sales = new Dictionary<Key, Dictionary<(int, int), decimal>>();
    // Sale entries carry negative counts, so negating the sum gives a positive sold quantity, and
    // refund or return entries with positive counts lower it. The window is half-open: from is
    // included, asOf is not. ISNULL folds a missing variant into 0.
    await ReadAsync(connection,
        $"SELECT se.OrganizationalUnitId, se.Product_Id, ISNULL(se.ProductVariant_Id, 0), YEAR(se.StockDate), MONTH(se.StockDate), -SUM(se.[Count])\r\n" +
        $"FROM {schema}.StockEntries se JOIN {schema}.Products p ON p.Id = se.Product_Id AND p.Kind = 1\r\n" +
        $"WHERE se.ExternalReference_SourceType IN {SaleSourceTypes} AND se.StockDate >= @from AND se.StockDate < @asOf\r\n" +
        "GROUP BY se.OrganizationalUnitId, se.Product_Id, ISNULL(se.ProductVariant_Id, 0), YEAR(se.StockDate), MONTH(se.StockDate)",
        from, asOf, reader =>
        {
          var key = new Key(reader.GetInt32(0), reader.GetInt32(1), reader.GetInt32(2));
          // The GROUP BY yields one row per series and month, so each month is written only once.
          if (!sales.TryGetValue(key, out var months)) sales[key] = months = [];
          months[(reader.GetInt32(3), reader.GetInt32(4))] = Dec(reader, 5);
        }, cancellationToken);

    // stock at window start and first entry per series
    var opening = new Dictionary<Key, decimal>();
    var first = new Dictionary<Key, DateTime>();
    // Opening stock sums only entries dated before from, while MIN(StockDate) looks at the whole
    // history before asOf.
    await ReadAsync(connection,
        $"SELECT se.OrganizationalUnitId, se.Product_Id, ISNULL(se.ProductVariant_Id, 0),\r\n" +
        $"       SUM(CASE WHEN se.StockDate < @from THEN se.[Count] ELSE 0 END), MIN(se.StockDate)\r\n" +
        $"FROM {schema}.StockEntries se JOIN {schema}.Products p ON p.Id = se.Product_Id AND p.Kind = 1\r\n" +
        // All stock entries, not only sales: the opening stock seeds the stock replay.
        $"WHERE se.StockDate < @asOf\r\n" +
        $"GROUP BY se.OrganizationalUnitId, se.Product_Id, ISNULL(se.ProductVariant_Id, 0)",
        from, asOf, reader =>
        {
          var key = new Key(reader.GetInt32(0), reader.GetInt32(1), reader.GetInt32(2));
          // Series with no sale in the window are ignored, and this loop relies on the sales query
          // having run first.
          if (!sales.ContainsKey(key)) return;
          opening[key] = Dec(reader, 3);
          // Date takes the calendar date of the offset value and drops the time of day.
          first[key] = reader.GetDateTimeOffset(4).Date;
        }, cancellationToken);

    var daily = new Dictionary<Key, List<(DateTime, decimal)>>();
    // One summed delta per series and day inside the window. The query has no ORDER BY, so rows
    // are added to each list in server order.
    await ReadAsync(connection,
        $"SELECT se.OrganizationalUnitId, se.Product_Id, ISNULL(se.ProductVariant_Id, 0), CAST(se.StockDate AS date), SUM(se.[Count])\r\n" +
        $"FROM {schema}.StockEntries se JOIN {schema}.Products p ON p.Id = se.Product_Id AND p.Kind = 1\r\n" +
        // All stock entries, not only sales: every delta matters for the day-exact stock replay.
        $"WHERE se.StockDate >= @from AND se.StockDate < @asOf\r\n" +
        "GROUP BY se.OrganizationalUnitId, se.Product_Id, ISNULL(se.ProductVariant_Id, 0), CAST(se.StockDate AS date)",
        from, asOf, reader =>
        {
          var key = new Key(reader.GetInt32(0), reader.GetInt32(1), reader.GetInt32(2));
          if (!sales.ContainsKey(key)) return;
          if (!daily.TryGetValue(key, out var list)) daily[key] = list = [];
          list.Add((reader.GetDateTime(3), Dec(reader, 4)));
        }, cancellationToken);

    // Null identifiers and names become empty strings, a null category stays null, and a missing
    // cost price is read as 0.
    var products = new Dictionary<int, (string Name, string Sku, int? CategoryId, decimal Price)>();
    await ReadAsync(connection,
        $"SELECT p.Id, p.Identifier, p.DisplayName, p.CategoryId, ISNULL(p.CostPriceRootValue, 0) FROM {schema}.Products p WHERE p.Kind = 1",
        from, asOf, reader =>
        {
          products[reader.GetInt32(0)] = (reader.IsDBNull(1) ? "" : reader.GetString(1),
            reader.IsDBNull(2) ? "" : reader.GetString(2), reader.IsDBNull(3) ? null : reader.GetInt32(3), Dec(reader, 4));
        }, cancellationToken);

    // 2. MinMaxItems per series, gaps filled with zero months through M-1
    var monthCount = (asOf.Year - from.Year) * 12 + asOf.Month - from.Month;
    // A series whose product id is missing from the product map is left out of the result.
    return sales.Keys
        .Where(it => products.ContainsKey(it.ProductId))
        .Select(key =>
        {
          var (productName, sku, categoryId, price) = products[key.ProductId];
          // With from = 2023-01-01 and a first entry on 2023-03-10, start is 2023-03-10; a first
          // entry on or before from leaves start at from.
          var start = first.TryGetValue(key, out var f) && f > from ? f : from;
          // out-of-stock days per month replayed in memory from the daily StockEntries deltas
          var daysOut = StockHistory.DaysOutPerMonth(opening.GetValueOrDefault(key),
              daily.GetValueOrDefault(key) ?? new List<(DateTime, decimal)>(), start, asOf);
          // monthCount excludes the month of asOf. For example, from = 2023-01-01 and asOf =
          // 2024-01-15 give 12 + 1 - 1 = 12 months, January through December 2023. A month with no
          // sales gets 0 sold and a month without out-of-stock data gets 0 days.
          var months = Enumerable.Range(0, monthCount).Select(it => from.AddMonths(it))
              .Select(it => new MonthSales(it.Year, it.Month, sales[key].GetValueOrDefault((it.Year, it.Month)),
                  daysOut.GetValueOrDefault((it.Year, it.Month)))).ToList();
          // The OU id is also passed as an invariant-culture string, and a variant id of 0 is
          // turned back into null.
          return new MinMaxItem(key.OuId, key.OuId.ToString(CultureInfo.InvariantCulture), key.ProductId,
              key.VariantId == 0 ? null : key.VariantId, productName, sku, categoryId, null, null, null,
              price, null, 0, null, first.TryGetValue(key, out var firstDate) ? firstDate : null, months);
        }).ToList();
  }

  private static decimal Dec(SqlDataReader reader, int column)
  {
    // A null value becomes 0. Any other numeric column type is converted to decimal without
    // depending on the current culture.
    return reader.IsDBNull(column) ? 0m : Convert.ToDecimal(reader.GetValue(column), CultureInfo.InvariantCulture);
  }

  private static async Task ReadAsync(SqlConnection connection, string sql, DateTime from, DateTime asOf,
    Action<SqlDataReader> row, CancellationToken cancellationToken)
  {
    // CommandTimeout is in seconds, so each query may run for up to 30 minutes. Every command gets
    // both @from and @asOf, even the product query, which does not use them.
    await using var command = new SqlCommand(sql, connection) { CommandTimeout = 1800 };
    command.Parameters.AddWithValue("@from", from);
    command.Parameters.AddWithValue("@asOf", asOf);
    await using var reader = await command.ExecuteReaderAsync(cancellationToken);
    while (await reader.ReadAsync(cancellationToken))
      row(reader);
  }
}
