/*
 * Collects tenant permission data from each platform's security database into four DataTables. Run
 * opens one connection per platform and lists its tenant schemas through GetTenants. It then
 * filters those tenants by the skip list and the demo/template flags. For each remaining tenant,
 * RunForTenant issues two schema-qualified queries through RunQuery. Rows are added by position,
 * so each Rows.Add call must follow the column order of its Build*Table method. SqlErrorClassifier
 * splits SQL failures between the log and error callbacks, so a missing platform or a failed query
 * does not stop the run.
 */
using Microsoft.Data.SqlClient;
using System.Data;
using Qualara.SyncTool.Actions.InternalHealthCheckAction;

namespace Qualara.SyncTool.Actions.InternalPermissionsAction;

/// <summary>
/// Reads effective and raw permission assignments for every tenant of the
/// requested platforms.
/// </summary>
internal class PermissionsRunner
{
    /// <summary>
    /// Run copies this string and changes only the initial catalog, so the server and credentials
    /// always come from here.
    /// </summary>
    private readonly string _sourceConnectionString;
    /// <summary>
    /// Database names are built from these values in their original case, while every output table
    /// stores them lowercased.
    /// </summary>
    private readonly System.Collections.Generic.IReadOnlyList<string> _platforms;
    /// <summary>
    /// Entries are compared as stored against lowercased platform, tenant and schema names, so only
    /// lower-case entries can match.
    /// </summary>
    private readonly System.Collections.Generic.IReadOnlyList<(string platform, string tenantOrSchema)> _skipList;
    /// <summary>
    /// Receives progress messages and expected-absence messages; SQL failures that are not absences
    /// go to _reportError instead, and processing continues in both cases.
    /// </summary>
    private readonly Action<string> _log;
    private readonly Action<string> _reportError;

    public PermissionsRunner(
        string sourceConnectionString,
        System.Collections.Generic.IReadOnlyList<string> platforms,
        System.Collections.Generic.IReadOnlyList<(string platform, string tenantOrSchema)> skipList,
        Action<string> log,
        Action<string> reportError)
    {
        _sourceConnectionString = sourceConnectionString;
        _platforms              = platforms;
        _skipList               = skipList;
        _log                    = log;
        _reportError            = reportError;
    }

    /// <summary>
    /// Walks every requested platform/tenant and fills the result tables.
    /// Returns the populated <see cref="PermissionsResults"/>.
    /// </summary>
    public PermissionsResults Run(CancellationToken ct)
    {
        // Rows from all platforms accumulate in this one instance.
        var results = new PermissionsResults();

        foreach (string platform in _platforms)
        {
            // Cancellation is checked before each platform and each tenant and throws, so the
            // caller gets no partial results.
            ct.ThrowIfCancellationRequested();

            // One security database per platform, e.g. platform "Prod" gives
            // "Qualara#Prod#master#Security"; tenants live as schemas inside it.
            string securityDb = $"Qualara#{platform}#master#Security";
            var builder       = new SqlConnectionStringBuilder(_sourceConnectionString)
                                  { InitialCatalog = securityDb };

            // "using var" disposes the connection at the end of each loop pass, including the
            // continue paths below.
            using var conn = new SqlConnection(builder.ConnectionString);
            List<TenantInfo> tenants;
            try
            {
                // Opening the connection and listing tenants share one try. A classified absence
                // is only logged, any other SqlException is reported, and both skip to the next
                // platform.
                conn.Open();
                tenants = GetTenants(platform, conn);
            }
            catch (SqlException ex) when (SqlErrorClassifier.IsExpectedAbsence(ex))
            {
                _log($"{platform}: not present on this server — skipping ({ex.Message}).");
                continue;
            }
            catch (SqlException ex)
            {
                _reportError($"{platform}: cannot connect — {ex.Message}");
                continue;
            }

            // An empty list leaves no Platforms or Tenants rows for this platform.
            if (tenants.Count == 0)
            {
                _log($"{platform}: no tenants found (platform may not exist on this server) — skipping.");
                continue;
            }

            _log($"{platform}: {tenants.Count} tenant(s) found.");
            // synced_at is left as DBNull here, as in every row this class adds.
            results.Platforms.Rows.Add(platform.ToLowerInvariant(), DBNull.Value);

            // index counts skipped tenants too, so the progress text reads like [Prod 3/12] even
            // when earlier tenants were skipped.
            int index = 0;
            foreach (var tenant in tenants)
            {
                ct.ThrowIfCancellationRequested();
                index++;
                string progress = $"[{platform} {index}/{tenants.Count}]";

                // Skipped tenants get no Tenants row, unlike the demo and template tenants below.
                if (ShouldSkip(platform, tenant.TenantName, tenant.SchemaName))
                {
                    _log($"  {progress} {tenant.TenantName}: skipped (SkipCheckFor).");
                    continue;
                }

                // Values are positional and follow BuildTenantsTable: tenant, platform,
                // schema_name, is_demo, is_template, synced_at.
                results.Tenants.Rows.Add(
                    tenant.TenantName,
                    platform.ToLowerInvariant(),
                    tenant.SchemaName,
                    tenant.IsDemo ? true : false,
                    tenant.IsTemplate ? true : false,
                    DBNull.Value);

                // Demo and template tenants are listed but not queried. Both GetTenants paths set
                // IsTemplate to false, so here only IsDemo triggers this skip.
                if (tenant.IsDemo || tenant.IsTemplate)
                    continue;

                // All tenants of a platform share this open connection; each query names its
                // tenant schema explicitly.
                RunForTenant(conn, platform, tenant, progress, results);
            }

            _log($"{platform}: done.");
        }

        return results;
    }

    private void RunForTenant(
        SqlConnection conn,
        string platform,
        TenantInfo tenant,
        string progress,
        PermissionsResults results)
    {
        // The output tables get the lowercased platform, while label keeps the original casing for
        // log messages.
        string platformLower = platform.ToLowerInvariant();
        string label         = $"{progress} {tenant.SchemaName} ({tenant.TenantName})";

        // (1) Effective permissions — MAX(PermissionValue) across collapsed group
        //     memberships: Deny (2) must always win over Allow (1).
        var effectiveSql = @"
SELECT
    mv.RootTrusteeId            AS trustee_id,
    rt.Name                     AS trustee_name,
    rt.DisplayName              AS trustee_display_name,
    rt.Kind                     AS trustee_kind,            -- 1 = Group, 2 = User
    u.EMail                     AS email,
    u.IsDisabled                AS is_disabled,             -- NULL for groups
    pv.PermissionTypeSystemName AS permission,
    pv.EntityTypeSystemName     AS entity_type,
    pv.ExternalId               AS entity_external_id,
    pv.DisplayName              AS entity_display_name,
    MAX(pv.PermissionValue)     AS effective_value          -- 2 (Deny) wins over 1 (Allow)
FROM _s_.MembershipsView mv
JOIN _s_.PermissionsView pv ON pv.TrusteeId = mv.TrusteeId
JOIN _s_.Trustees rt ON rt.Id = mv.RootTrusteeId
LEFT JOIN _s_.Users u ON u.Id = mv.RootTrusteeId
WHERE pv.PermissionTypeSystemName IS NOT NULL
  AND rt.DeleteInfo_At IS NULL
GROUP BY
    mv.RootTrusteeId, rt.Name, rt.DisplayName, rt.Kind, u.EMail, u.IsDisabled,
    pv.PermissionTypeSystemName, pv.EntityTypeSystemName, pv.ExternalId, pv.DisplayName;"
            .Replace("_s_", QuoteIdentifier(tenant.SchemaName));

        // The query groups by root trustee and entity. A user who holds one permission on one
        // entity through two groups, one Allow (1) and one Deny (2), therefore yields a single row
        // with effective_value 2. Every "_s_" was replaced by the bracket-quoted schema, e.g.
        // Tenant_x becomes [Tenant_x].
        RunQuery(conn, effectiveSql, label, "effective", reader =>
        {
            int trusteeKind      = reader.GetInt32(reader.GetOrdinal("trustee_kind"));
            string trusteeName   = reader.GetString(reader.GetOrdinal("trustee_name"));
            int effectiveValue   = reader.GetInt32(reader.GetOrdinal("effective_value"));
            // Nullable columns are read through IsDBNull or the Str, Bit and Int helpers, so NULLs
            // reach the DataRow as DBNull.Value.
            string? entityType   = reader.IsDBNull(reader.GetOrdinal("entity_type")) ? null : reader.GetString(reader.GetOrdinal("entity_type"));
            string? entityDisplay = reader.IsDBNull(reader.GetOrdinal("entity_display_name")) ? null : reader.GetString(reader.GetOrdinal("entity_display_name"));
            // isOuScoped drives both is_ou_scoped and ou_name; rows without OU scope get DBNull
            // for ou_name.
            bool isOuScoped      = IsOuScoped(entityType);

            // Eighteen positional values in BuildEffectiveTable order. Any value other than 1
            // becomes "Deny" with is_allowed false.
            results.Effective.Rows.Add(
                platformLower,
                tenant.TenantName,
                reader.GetInt32(reader.GetOrdinal("trustee_id")),
                trusteeName,
                Str(reader, "trustee_display_name"),
                KindName(trusteeKind),
                IsSystemTrustee(trusteeName) ? true : false,
                Str(reader, "email"),
                Bit(reader, "is_disabled"),
                reader.GetString(reader.GetOrdinal("permission")),
                isOuScoped ? true : false,
                OuName(isOuScoped, entityDisplay),
                entityType is null ? DBNull.Value : entityType,
                Int(reader, "entity_external_id"),
                entityDisplay is null ? DBNull.Value : entityDisplay,
                effectiveValue == 1 ? "Allow" : "Deny",
                effectiveValue == 1 ? true : false,
                DBNull.Value);
        });

        // (2) Raw permission assignments (Assignments tab)
        var assignmentsSql = @"
SELECT
    mv.RootTrusteeId            AS trustee_id,
    rt.Name                     AS trustee_name,
    rt.Kind                     AS trustee_kind,
    pv.PermissionTypeSystemName AS permission,
    pv.PermissionValue          AS value,                   -- 1 = Allow, 2 = Deny
    pv.TrusteeId                AS defined_on_trustee_id,
    dt.Name                     AS defined_on_trustee_name,
    dt.Kind                     AS defined_on_kind,         -- 1 = Group, 2 = User
    pv.EntityTypeSystemName     AS entity_type,
    pv.ExternalId               AS entity_external_id,
    pv.DisplayName              AS entity_display_name
FROM _s_.MembershipsView mv
JOIN _s_.PermissionsView pv ON pv.TrusteeId = mv.TrusteeId
JOIN _s_.Trustees rt ON rt.Id = mv.RootTrusteeId
JOIN _s_.Trustees dt ON dt.Id = pv.TrusteeId
WHERE pv.PermissionTypeSystemName IS NOT NULL
  AND rt.DeleteInfo_At IS NULL;"
            .Replace("_s_", QuoteIdentifier(tenant.SchemaName));

        // This query has no GROUP BY, so a trustee gets one row per membership path and
        // assignment. It has no Users join, so there is no email or disabled state.
        RunQuery(conn, assignmentsSql, label, "assignments", reader =>
        {
            // via_group compares this value with trustee_id. A user 10 who holds a permission
            // through group 5 gets defined_on_trustee_id 5 and via_group true; a permission set
            // directly on user 10 gives false.
            int definedOnTrustee = reader.GetInt32(reader.GetOrdinal("defined_on_trustee_id"));
            int value            = reader.GetInt32(reader.GetOrdinal("value"));
            string? entityType   = reader.IsDBNull(reader.GetOrdinal("entity_type")) ? null : reader.GetString(reader.GetOrdinal("entity_type"));
            string? entityDisplay = reader.IsDBNull(reader.GetOrdinal("entity_display_name")) ? null : reader.GetString(reader.GetOrdinal("entity_display_name"));
            bool isOuScoped      = IsOuScoped(entityType);

            // Positional values follow BuildAssignmentsTable order, and the Allow/Deny mapping is
            // the same as in the effective table.
            results.Assignments.Rows.Add(
                platformLower,
                tenant.TenantName,
                reader.GetInt32(reader.GetOrdinal("trustee_id")),
                reader.GetString(reader.GetOrdinal("trustee_name")),
                KindName(reader.GetInt32(reader.GetOrdinal("trustee_kind"))),
                reader.GetString(reader.GetOrdinal("permission")),
                value == 1 ? "Allow" : "Deny",
                value == 1 ? true : false,
                definedOnTrustee,
                Str(reader, "defined_on_trustee_name"),
                KindName(reader.GetInt32(reader.GetOrdinal("defined_on_kind"))),
                definedOnTrustee != reader.GetInt32(reader.GetOrdinal("trustee_id")) ? true : false,   // via_group
                isOuScoped ? true : false,
                OuName(isOuScoped, entityDisplay),
                entityType is null ? DBNull.Value : entityType,
                Int(reader, "entity_external_id"),
                entityDisplay is null ? DBNull.Value : entityDisplay,
                DBNull.Value);
        });
    }

    /// <summary>
    /// Runs the given parameter-free query and maps each row through
    /// <paramref name="readRow"/>. Catches per-query SQL errors so one failed query
    /// does not abort the rest of the tenant (log, don't fail).
    /// </summary>
    private void RunQuery(
        SqlConnection conn,
        string sql,
        string label,
        string queryName,
        Action<SqlDataReader> readRow)
    {
        // Each query has its own try, so a failure in the effective query still lets the
        // assignments query run for the same tenant.
        try
        {
            // The timeout is 300 seconds for the permission queries, against 60 seconds for tenant
            // listing.
            using var cmd = new SqlCommand(sql, conn) { CommandTimeout = 300 };
            using var reader = cmd.ExecuteReader();
            // Rows already passed to readRow stay in the tables if reading fails partway.
            while (reader.Read())
                readRow(reader);
        }
        catch (SqlException ex) when (SqlErrorClassifier.IsExpectedAbsence(ex))
        {
            // Neither catch rethrows. Exceptions that are not SqlException, including any thrown
            // by readRow, are not caught here.
            _log($"  {label} [{queryName}]: skipped — {ex.Message}");
        }
        catch (SqlException ex)
        {
            _reportError($"  {label} [{queryName}]: ERROR — {ex.Message}");
        }
    }

    /// <summary>
    /// Lists tenants (schemas matching <c>Tenant[_]%</c>), taking the tenant's domain
    /// name from the tenant settings or else the bare schema name, and the demo flag
    /// from the ApplicationBuilder DB. If that join errors, falls back once to a plain
    /// schema-only query rather than failing the whole platform.
    /// </summary>
    private List<TenantInfo> GetTenants(string platform, SqlConnection conn)
    {
        // Names the platform's ApplicationBuilder database, which is joined by three-part name
        // from the security database to read IsDemo.
        string appDb = $"Qualara#{platform}#master#ApplicationBuilder";

        // The [_] makes the underscore literal in LIKE, so Tenant_abc matches and TenantAbc does
        // not. ISNULL falls back to the schema name for the tenant name and to 0 for the demo flag
        // when no row joins.
        var sql = $@"
SELECT s.name AS schema_name,
       ISNULL(tds.TenantDomainName, s.name) AS tenant,
       ISNULL(t.IsDemo, 0) AS is_demo
FROM sys.schemas s
LEFT JOIN dbo.TenantDatabaseSettingsEntities tds ON tds.SchemaName = s.name
LEFT JOIN {QuoteIdentifier(appDb)}.dbo.Tenants t ON t.SchemaName = s.name
WHERE s.name LIKE 'Tenant[_]%'
ORDER BY s.name";

        var tenants = new List<TenantInfo>();

        try
        {
            using var cmd = new SqlCommand(sql, conn) { CommandTimeout = 60 };
            using var reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                // Columns are read by positions 0 to 2 in SELECT order.
                tenants.Add(new TenantInfo(
                    reader.GetString(0),
                    reader.GetString(1),
                    reader.GetBoolean(2),
                    false));
            }
        }
        catch (SqlException)
        {
            // Any SqlException lands here, including one from the ApplicationBuilder join. Clear
            // drops rows read before a failure partway through. The failed command and reader were
            // disposed on leaving the try, so the connection is free for the fallback.
            tenants.Clear();
            var fallbackSql =
                "SELECT name FROM sys.schemas WHERE name LIKE 'Tenant[_]%' ORDER BY name";
            // The fallback has no guard, so its error reaches Run's catch blocks for this
            // platform.
            using var cmd = new SqlCommand(fallbackSql, conn) { CommandTimeout = 60 };
            using var reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                string schema = reader.GetString(0);
                // Without the joins, the schema name doubles as the tenant name and demo is false.
                tenants.Add(new TenantInfo(schema, schema, false, false));
            }
        }

        return tenants;
    }

    /// <summary>
    /// Case-insensitive match against the skip list.
    /// </summary>
    private bool ShouldSkip(string platform, string tenantName, string schemaName)
    {
        // Only the inputs are lowercased. A tenant matches by either its tenant name or its schema
        // name, e.g. the entry (prod, tenant_abc) skips schema Tenant_ABC on platform Prod.
        string p = platform.ToLowerInvariant();
        string t = tenantName.ToLowerInvariant();
        string s = schemaName.ToLowerInvariant();

        foreach (var entry in _skipList)
        {
            if (entry.platform != p)
                continue;
            if (entry.tenantOrSchema == t || entry.tenantOrSchema == s)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Marker substrings for trustee names that are system/service accounts rather
    /// than real users.
    /// </summary>
    private static readonly string[] SystemNameMarkers =
        { "adm", "api", "synctool", "kasse", "revisor", "service", "seldatix" };

    /// <summary>
    /// Only 1 maps to Group; 2 and any other value become User.
    /// </summary>
    private static string KindName(int kind) => kind == 1 ? "Group" : "User";

    /// <summary>
    /// A null entity type compares unequal, so rows without an entity type are never OU-scoped.
    /// </summary>
    private static bool IsOuScoped(string? entityType)
        => string.Equals(entityType, "Security.OrganizationalUnit", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// For OU-scoped rows, strips a surrounding <c>Security.OU[</c>...<c>]</c>
    /// wrapper from the entity's display name to yield a bare OU name.
    /// </summary>
    private static object? OuName(bool isOuScoped, string? entityDisplayName)
    {
        // Rows without OU scope and blank display names yield DBNull, which leaves the ou_name
        // cell empty.
        if (!isOuScoped || string.IsNullOrWhiteSpace(entityDisplayName))
            return DBNull.Value;

        // Example: "Security.OU[Sales]" has length 18. The substring starts at 12 and takes 18 -
        // 12 - 1 = 5 characters, giving "Sales". A name without the full wrapper is returned
        // unchanged.
        if (entityDisplayName.StartsWith("Security.OU[", StringComparison.OrdinalIgnoreCase)
            && entityDisplayName.EndsWith("]", StringComparison.Ordinal))
        {
            return entityDisplayName.Substring(
                "Security.OU[".Length,
                entityDisplayName.Length - "Security.OU[".Length - 1);
        }

        return entityDisplayName;
    }

    private static bool IsSystemTrustee(string name)
    {
        if (string.IsNullOrWhiteSpace(name))
            return false;

        string lower = name.ToLowerInvariant();
        // This is a plain substring match on the lowercased name, so a marker anywhere counts,
        // e.g. "SyncTool_Runner" contains "synctool".
        return SystemNameMarkers.Any(marker => lower.Contains(marker));
    }

    /// <summary>
    /// Doubling ] keeps a schema name inside one bracketed identifier, e.g. a]b becomes [a]]b].
    /// </summary>
    private static string QuoteIdentifier(string name)
        => "[" + name.Replace("]", "]]") + "]";

    /// <summary>
    /// Str, Bit and Int return DBNull.Value for SQL NULL so the DataRow stores an empty cell;
    /// otherwise they return the typed value boxed.
    /// </summary>
    private static object Str(SqlDataReader reader, string column)
    {
        int ord = reader.GetOrdinal(column);
        return reader.IsDBNull(ord) ? DBNull.Value : reader.GetString(ord);
    }

    private static object Bit(SqlDataReader reader, string column)
    {
        int ord = reader.GetOrdinal(column);
        return reader.IsDBNull(ord) ? DBNull.Value : reader.GetBoolean(ord);
    }

    private static object Int(SqlDataReader reader, string column)
    {
        int ord = reader.GetOrdinal(column);
        return reader.IsDBNull(ord) ? DBNull.Value : reader.GetInt32(ord);
    }

    /// <summary>
    /// This column order is the order the positional Rows.Add in RunForTenant's effective query
    /// must follow.
    /// </summary>
    internal static DataTable BuildEffectiveTable() => new()
    {
        Columns =
        {
            { "platform",             typeof(string)         },
            { "tenant",               typeof(string)         },
            { "trustee_id",           typeof(int)            },
            { "trustee_name",         typeof(string)         },
            { "trustee_display_name", typeof(string)         },
            { "trustee_kind",         typeof(string)         },
            { "is_system",            typeof(bool)           },
            { "email",                typeof(string)         },
            { "is_disabled",          typeof(bool)           },
            { "permission",           typeof(string)         },
            { "is_ou_scoped",         typeof(bool)           },
            { "ou_name",              typeof(string)         },
            { "entity_type",          typeof(string)         },
            { "entity_external_id",   typeof(int)            },
            { "entity_display_name",  typeof(string)         },
            { "effective_value",      typeof(string)         },
            { "is_allowed",           typeof(bool)           },
            { "synced_at",            typeof(DateTimeOffset) },
        }
    };

    /// <summary>
    /// Uses the same positional contract as the effective table. It drops display name, email and
    /// disabled, and adds the defined_on columns and via_group.
    /// </summary>
    internal static DataTable BuildAssignmentsTable() => new()
    {
        Columns =
        {
            { "platform",               typeof(string)         },
            { "tenant",                 typeof(string)         },
            { "trustee_id",             typeof(int)            },
            { "trustee_name",           typeof(string)         },
            { "trustee_kind",           typeof(string)         },
            { "permission",             typeof(string)         },
            { "value",                  typeof(string)         },
            { "is_allowed",             typeof(bool)           },
            { "defined_on_trustee_id",  typeof(int)            },
            { "defined_on_trustee_name",typeof(string)         },
            { "defined_on_kind",        typeof(string)         },
            { "via_group",              typeof(bool)           },
            { "is_ou_scoped",           typeof(bool)           },
            { "ou_name",                typeof(string)         },
            { "entity_type",            typeof(string)         },
            { "entity_external_id",     typeof(int)            },
            { "entity_display_name",    typeof(string)         },
            { "synced_at",              typeof(DateTimeOffset) },
        }
    };

    /// <summary>
    /// Gets one row per platform that returned at least one tenant.
    /// </summary>
    internal static DataTable BuildPlatformsTable() => new()
    {
        Columns =
        {
            { "platform",  typeof(string)         },
            { "synced_at", typeof(DateTimeOffset) },
        }
    };

    /// <summary>
    /// The Rows.Add in Run follows this order; skipped tenants never appear here.
    /// </summary>
    internal static DataTable BuildTenantsTable() => new()
    {
        Columns =
        {
            { "tenant",      typeof(string)         },
            { "platform",    typeof(string)         },
            { "schema_name", typeof(string)         },
            { "is_demo",     typeof(bool)           },
            { "is_template", typeof(bool)           },
            { "synced_at",   typeof(DateTimeOffset) },
        }
    };
}
