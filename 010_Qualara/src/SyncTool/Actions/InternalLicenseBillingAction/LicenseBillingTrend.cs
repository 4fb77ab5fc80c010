using System.Data;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.InternalLicenseBillingAction;

/// <summary>
/// Builds the two pre-aggregated tables behind the "Kunder og OE'er over tid" dashboard
/// from the existing staging tables — pure SQL:
///
///   lic_fact_billing_ou_monthly — per calendar month and tenant key: active/new/churned
///                                 billing-OU and customer counts, plus one month-level
///                                 revenue row per month.
///   lic_fact_billing_ou_change   — one row per Tilgang/Afgang marker, per billing OU or customer.
///
/// "Active" is a trailing window over the monthly activity (lic_activity_monthly): a
/// billing OU counts as active in month M when its entries in months [M-2 .. M] add up to
/// at least 1, or to `reactivationThreshold` once it has churned before.
/// </summary>
internal static class LicenseBillingTrend
{
    /// <summary>Tenant dimension rows are cut per-tenant so the dashboard can filter. Revenue,
    /// though, is global — invoiced_amount_wo_vat lives on sentinel rows using "(alle)"
    /// instead of a tenant_key, so the dashboard can aggregate it without double-counting.</summary>
    public const string RevenueSentinelTenantKey = "(alle)";

    public static void Build(SqlConnection conn, int reactivationThreshold, DateTimeOffset syncedAt)
    {
        var groups = LoadGroups(conn);
        LoadActivity(conn, groups);

        var (firstMonth, lastMonth) = MonthBounds(groups);

        // Full rebuild — this table stays small, so truncate + reinsert is simpler than a
        // delta and keeps the dashboard query deterministic.
        Execute(conn, "TRUNCATE TABLE dbo.lic_fact_billing_ou_monthly");
        Execute(conn, "TRUNCATE TABLE dbo.lic_fact_billing_ou_change");

        // This check comes after the truncates, so an empty staging set still leaves both fact
        // tables empty rather than stale.
        if (firstMonth < 0)
            return;  // no billing OUs in staging yet — nothing to aggregate

        var cbOrigin = LoadCbOrigin(conn);

        var months = Enumerable.Range(firstMonth, lastMonth - firstMonth + 1).ToList();
        var ouActive = new Dictionary<(int ym, string tenant), int>();
        var ouNew = new Dictionary<(int ym, string tenant), int>();
        var ouChurn = new Dictionary<(int ym, string tenant), int>();
        var custActive = new Dictionary<(int ym, string tenant), int>();
        var custNew = new Dictionary<(int ym, string tenant), int>();
        var custChurn = new Dictionary<(int ym, string tenant), int>();
        var tenants = new Dictionary<string, (string platform, string tenant)>();
        var customers = new Dictionary<string, Dictionary<int, int>>();   // customer key -> (ym -> active OU count)

        var changes = new List<(int ym, string direction, string grain, string platform, string tenant,
                                string? cvr, string? address, string? billingOuName)>();

        foreach (var g in groups.Values)
        {
            // The tenant key is platform|tenant. It is also the customer key, so one tenant key
            // equals one customer.
            var tenantKey = g.Platform + "|" + g.Tenant;
            tenants[tenantKey] = (g.Platform, g.Tenant);

            var ouActiveNow = false;
            var wasInactive = false;
            for (int ym = firstMonth; ym <= lastMonth; ym++)
            {
                var tri = TrailingWindow(g.ByMonth, ym);

                // Billing-OU-level: the first month the trailing window crosses the threshold in
                // an inactive state is "new"; a later month where it falls to zero is "churned".
                if (!ouActiveNow && tri >= (wasInactive ? reactivationThreshold : 1))
                {
                    ouActiveNow = true;
                    Bump(ouNew, (ym, tenantKey));
                    changes.Add((ym, "Tilgang", "billing_ou", g.Platform, g.Tenant, g.Cvr, g.Address, g.BillingOuName));
                }
                else if (ouActiveNow && tri == 0)
                {
                    ouActiveNow = false;
                    wasInactive = true;  // reactivation now needs the higher threshold
                    Bump(ouChurn, (ym, tenantKey));
                    changes.Add((ym, "Afgang", "billing_ou", g.Platform, g.Tenant, g.Cvr, g.Address, g.BillingOuName));
                }

                if (ouActiveNow)
                {
                    Bump(ouActive, (ym, tenantKey));

                    // Customer-level — one customer per tenant key, active in every month where
                    // at least one of its billing OUs is active.
                    if (!customers.TryGetValue(tenantKey, out var custByMonth))
                        customers[tenantKey] = custByMonth = new Dictionary<int, int>();

                    // This counts active billing OUs per customer per month. A non-zero value
                    // means the customer is active in that month.
                    Bump(custByMonth, ym);
                }
            }
        }

        // Customer-level Tilgang/Afgang markers + per-month counts — its own pass so it covers
        // every customer seen at least once, not just those still active at the window's end.
        foreach (var (custKey, byMonth) in customers)
        {
            // Every key in customers was first added to tenants in the loop above, so this lookup
            // cannot miss.
            var (platform, tenant) = tenants[custKey];
            var wasActive = false;
            for (int ym = firstMonth; ym <= lastMonth; ym++)
            {
                var active = byMonth.TryGetValue(ym, out var cnt) && cnt > 0;
                if (active && !wasActive)
                {
                    wasActive = true;
                    Bump(custNew, (ym, custKey));
                    changes.Add((ym, "Tilgang", "customer", platform, tenant, null, null, null));
                }
                else if (!active && wasActive)
                {
                    wasActive = false;
                    Bump(custChurn, (ym, custKey));
                    changes.Add((ym, "Afgang", "customer", platform, tenant, null, null, null));
                }

                if (wasActive)
                    Bump(custActive, (ym, custKey));
            }
        }

        var revenue = LoadRevenue(conn);

        WriteMonthly(conn, months, tenants, ouActive, ouNew, ouChurn, custActive, custNew, custChurn, revenue, cbOrigin, syncedAt);
        WriteChanges(conn, changes, cbOrigin, syncedAt);
    }

    /// <summary>Sum of the entries in month <paramref name="ym"/> and the two months before it.</summary>
    private static long TrailingWindow(Dictionary<int, long> byMonth, int ym)
    {
        long sum = 0;
        for (int back = 0; back < 3; back++)
        {
            // A month missing from the dictionary counts as zero, so gaps in activity are allowed.
            if (byMonth.TryGetValue(ym - back, out var cnt))
                sum += cnt;
        }
        return sum;
    }

    private static void Bump<TKey>(Dictionary<TKey, int> d, TKey key)
        => d[key] = d.TryGetValue(key, out var v) ? v + 1 : 1;

    // ---- loading ---------------------------------------------------------------------------

    private sealed class Group
    {
        public string Platform = "";
        public string Tenant = "";
        public readonly HashSet<int> OuIds = new();
        public readonly Dictionary<int, long> ByMonth = new();
        public int BillingOuId;
        public string? Cvr;
        public string? Address;
        public string? BillingOuName;
    }

    private static Dictionary<string, Group> LoadGroups(SqlConnection conn)
    {
        var groups = new Dictionary<string, Group>();
        using var cmd = new SqlCommand(@"
SELECT bo.platform, bo.tenant_name, bo.billing_ou_id,
       ISNULL(billou.organizational_identifier, '') AS cvr,
       ISNULL(billou.business_address, '') AS addr,
       bo.organizational_unit_id,
       billou.organizational_unit_display_name AS billou_name
FROM dbo.stg_billing_ou bo
INNER JOIN dbo.stg_billing_ou billou
    ON billou.platform = bo.platform AND billou.tenant_name = bo.tenant_name
   AND billou.organizational_unit_id = bo.billing_ou_id
WHERE bo.billing_ou_id IS NOT NULL", conn)
        {
            CommandTimeout = 300
        };
        using var reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            var platform = reader.GetString(0);
            var tenant = reader.GetString(1);
            var billingOuId = reader.GetInt32(2);
            var cvr = reader.GetString(3);
            var address = reader.GetString(4);
            var ouId = reader.GetInt32(5);
            var billOuName = reader.IsDBNull(6) ? null : reader.GetString(6);

            // Groups are keyed by platform, tenant and billing OU. Several organizational units
            // sharing a billing OU collapse into one group, and its Cvr, Address and name come
            // from the first row read.
            var k = $"{platform}|{tenant}|{billingOuId}";
            if (!groups.TryGetValue(k, out var g))
                groups[k] = g = new Group
                {
                    Platform = platform,
                    Tenant = tenant,
                    BillingOuId = billingOuId,
                    Cvr = cvr,
                    Address = address,
                    BillingOuName = billOuName
                };

            g.OuIds.Add(ouId);
        }
        return groups;
    }

    private static void LoadActivity(SqlConnection conn, Dictionary<string, Group> groups)
    {
        var groupByKey = new Dictionary<string, Group>();
        foreach (var g in groups.Values)
            foreach (var ouId in g.OuIds)
                groupByKey[$"{g.Platform}|{g.Tenant}|{ouId}"] = g;

        using var cmd = new SqlCommand(@"
SELECT platform, tenant_name, organizational_unit_id, activity_year, activity_month, entry_count
FROM dbo.lic_activity_monthly", conn)
        {
            CommandTimeout = 600
        };
        using var reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            var platform = reader.GetString(0);
            var tenant = reader.GetString(1);
            var ouId = reader.GetInt32(2);
            var key = $"{platform}|{tenant}|{ouId}";
            // Activity for OUs that belong to no billing OU is dropped.
            if (!groupByKey.TryGetValue(key, out var g))
                continue;

            // Months are encoded as year*12 + (month-1), a single integer that steps by one per
            // calendar month. For example, March 2024 is 2024*12 + 2 = 24290, and December 2023 is
            // 24287. Subtracting 1 or 2 therefore crosses year boundaries correctly.
            var ym = reader.GetInt32(3) * 12 + (reader.GetInt32(4) - 1);
            var cnt = reader.GetInt32(5);
            // Rows for the same month from different OUs of one group are summed into that group's
            // month.
            g.ByMonth[ym] = g.ByMonth.TryGetValue(ym, out var v) ? v + cnt : cnt;
        }
    }

    private static (int first, int last) MonthBounds(Dictionary<string, Group> groups)
    {
        int first = int.MaxValue, last = int.MinValue;
        foreach (var g in groups.Values)
        foreach (var ym in g.ByMonth.Keys)
        {
            if (ym < first) first = ym;
            if (ym > last) last = ym;
        }
        // The result is (-1, -1) when no group has any activity month. Build returns on a negative
        // first month. Real encoded months are always positive, so the two cannot be confused.
        return first == int.MaxValue ? (-1, -1) : (first, last);
    }

    /// <summary>Global monthly invoiced amount (dbo.stg_revenue_monthly). Not per-tenant/OU,
    /// so the caller attaches it once per month via RevenueSentinelTenantKey, and the
    /// dashboard must not sum this column across rows carrying other tenant_keys.
    /// Months with no stg_revenue_monthly row get a NULL column, never a backfilled zero.</summary>
    private static Dictionary<int, decimal> LoadRevenue(SqlConnection conn)
    {
        var d = new Dictionary<int, decimal>();
        using var cmd = new SqlCommand("SELECT revenue_year, revenue_month, invoiced_amount_wo_vat FROM dbo.stg_revenue_monthly", conn);
        using var r = cmd.ExecuteReader();
        while (r.Read())
            d[r.GetInt32(0) * 12 + (r.GetInt32(1) - 1)] = r.GetDecimal(2);
        return d;
    }

    // ---- output ----------------------------------------------------------------------------

    private static void WriteMonthly(SqlConnection conn, List<int> months,
        Dictionary<string, (string platform, string tenant)> tenants,
        Dictionary<(int ym, string tenant), int> ouActive,
        Dictionary<(int ym, string tenant), int> ouNew,
        Dictionary<(int ym, string tenant), int> ouChurn,
        Dictionary<(int ym, string tenant), int> custActive,
        Dictionary<(int ym, string tenant), int> custNew,
        Dictionary<(int ym, string tenant), int> custChurn,
        Dictionary<int, decimal> revenue,
        (HashSet<string> ou, HashSet<string> tenant) cbOrigin, DateTimeOffset syncedAt)
    {
        var dt = new DataTable();
        dt.Columns.Add("month_start", typeof(DateTime));
        dt.Columns.Add("tenant_key", typeof(string));
        dt.Columns.Add("active_billing_ou_count", typeof(int));
        dt.Columns.Add("new_count", typeof(int));
        dt.Columns.Add("churned_count", typeof(int));
        dt.Columns.Add("active_customer_count", typeof(int));
        dt.Columns.Add("new_customer_count", typeof(int));
        dt.Columns.Add("churned_customer_count", typeof(int));
        dt.Columns.Add("is_cb_origin", typeof(bool));
        dt.Columns.Add("invoiced_amount_wo_vat", typeof(decimal));
        dt.Columns.Add("synced_at", typeof(DateTimeOffset));

        foreach (var ym in months)
        {
            // This decodes the year*12 + (month-1) encoding. For example, 24290 / 12 = 2024 and
            // 24290 % 12 + 1 = 3, giving 2024-03-01.
            var monthStart = new DateTime(ym / 12, ym % 12 + 1, 1);

            // Every tenant gets a row for every month in the range, with zeros where nothing
            // happened, so the dashboard series have no gaps.
            foreach (var tk in tenants.Keys)
            {
                var (platform, tenant) = tenants[tk];
                var row = dt.NewRow();
                row["month_start"] = monthStart;
                row["tenant_key"] = tk;
                row["active_billing_ou_count"] = ouActive.GetValueOrDefault((ym, tk));
                row["new_count"] = ouNew.GetValueOrDefault((ym, tk));
                row["churned_count"] = ouChurn.GetValueOrDefault((ym, tk));
                row["active_customer_count"] = custActive.GetValueOrDefault((ym, tk));
                row["new_customer_count"] = custNew.GetValueOrDefault((ym, tk));
                row["churned_customer_count"] = custChurn.GetValueOrDefault((ym, tk));
                row["is_cb_origin"] = IsCbOrigin(cbOrigin, platform, tenant);
                row["invoiced_amount_wo_vat"] = DBNull.Value;  // tenant-level rows carry no billing amount
                row["synced_at"] = syncedAt;
                dt.Rows.Add(row);
            }

            // One extra row per month carrying the global invoiced total. Tenant-key sentinel
            // keeps it joinable/filterable without a schema change; dashboard must treat
            // invoiced_amount_wo_vat as a month-level value, not a tenant value.
            var revRow = dt.NewRow();
            revRow["month_start"] = monthStart;
            revRow["tenant_key"] = RevenueSentinelTenantKey;
            // The sentinel row carries zero counts, so summing the count columns across all
            // tenant_keys still gives the tenant totals.
            revRow["active_billing_ou_count"] = 0;
            revRow["new_count"] = 0;
            revRow["churned_count"] = 0;
            revRow["active_customer_count"] = 0;
            revRow["new_customer_count"] = 0;
            revRow["churned_customer_count"] = 0;
            revRow["is_cb_origin"] = false;
            // A month with no revenue row stays NULL rather than 0.
            revRow["invoiced_amount_wo_vat"] = revenue.TryGetValue(ym, out var amt) ? amt : DBNull.Value;
            revRow["synced_at"] = syncedAt;
            dt.Rows.Add(revRow);
        }

        using var bulk = new SqlBulkCopy(conn)
        {
            DestinationTableName = "dbo.lic_fact_billing_ou_monthly",
            BulkCopyTimeout = 300
        };
        // The DataTable column names must match the destination table's columns, because
        // SqlBulkCopy maps them by name here.
        foreach (DataColumn c in dt.Columns)
            bulk.ColumnMappings.Add(c.ColumnName, c.ColumnName);
        bulk.WriteToServer(dt);
    }

    /// <summary>CB-origin flags per platform + tenant, or per tenant alone when the platform
    /// is NULL.</summary>
    private static (HashSet<string> ou, HashSet<string> tenant) LoadCbOrigin(SqlConnection conn)
    {
        var ou = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        var tenant = new HashSet<string>(StringComparer.OrdinalIgnoreCase);   // platform-agnostic fallback
        using var cmd = new SqlCommand("SELECT platform, tenant_name FROM dbo.lic_tenant_cb_origin", conn);
        using var r = cmd.ExecuteReader();
        while (r.Read())
        {
            var tenantName = r.GetString(1);
            if (r.IsDBNull(0))
                tenant.Add(tenantName);
            else
                ou.Add(r.GetString(0) + "|" + tenantName);
        }
        return (ou, tenant);
    }

    private static bool IsCbOrigin((HashSet<string> ou, HashSet<string> tenant) cb, string platform, string tenant)
        => cb.tenant.Contains(tenant) || cb.ou.Contains(platform + "|" + tenant);

    private static void WriteChanges(SqlConnection conn,
        List<(int ym, string direction, string grain, string platform, string tenant,
               string? cvr, string? address, string? billingOuName)> rows,
        (HashSet<string> ou, HashSet<string> tenant) cbOrigin,
        DateTimeOffset syncedAt)
    {
        var dt = new DataTable();
        dt.Columns.Add("month_start", typeof(DateTime));
        dt.Columns.Add("direction", typeof(string));
        dt.Columns.Add("grain", typeof(string));
        dt.Columns.Add("tenant_key", typeof(string));
        dt.Columns.Add("platform", typeof(string));
        dt.Columns.Add("tenant_name", typeof(string));
        dt.Columns.Add("cvr", typeof(string));
        dt.Columns.Add("business_address", typeof(string));
        dt.Columns.Add("billing_ou_display_name", typeof(string));
        dt.Columns.Add("is_cb_origin", typeof(bool));
        dt.Columns.Add("synced_at", typeof(DateTimeOffset));

        foreach (var r in rows)
        {
            var row = dt.NewRow();
            row["month_start"] = new DateTime(r.ym / 12, r.ym % 12 + 1, 1);
            row["direction"] = r.direction;
            row["grain"] = r.grain;
            // This rebuilds the same platform|tenant key that Build uses, so change rows join to
            // the monthly rows.
            row["tenant_key"] = r.platform + "|" + r.tenant;
            row["platform"] = r.platform;
            row["tenant_name"] = r.tenant;
            // The CVR and address arrive as '' from ISNULL in LoadGroups, and customer rows pass
            // null. Both are written as NULL.
            row["cvr"] = string.IsNullOrEmpty(r.cvr) ? DBNull.Value : r.cvr;
            row["business_address"] = string.IsNullOrEmpty(r.address) ? DBNull.Value : r.address;
            row["billing_ou_display_name"] = string.IsNullOrEmpty(r.billingOuName) ? DBNull.Value : r.billingOuName;
            row["is_cb_origin"] = IsCbOrigin(cbOrigin, r.platform, r.tenant);
            row["synced_at"] = syncedAt;
            dt.Rows.Add(row);
        }

        using var bulk = new SqlBulkCopy(conn)
        {
            DestinationTableName = "dbo.lic_fact_billing_ou_change",
            BulkCopyTimeout = 300
        };
        foreach (DataColumn c in dt.Columns)
            bulk.ColumnMappings.Add(c.ColumnName, c.ColumnName);
        bulk.WriteToServer(dt);
    }

    private static void Execute(SqlConnection conn, string sql)
    {
        using var cmd = new SqlCommand(sql, conn) { CommandTimeout = 300 };
        cmd.ExecuteNonQuery();
    }
}
