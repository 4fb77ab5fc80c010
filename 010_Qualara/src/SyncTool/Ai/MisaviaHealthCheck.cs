using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using Qualara.SyncTool.Actions.InternalHealthCheckAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Misavia-"selvskrevet"-helsetjek: koerer den samme saettet tjek som Misavia Health Check-modulens
/// "Internal Health Check Sync"-handling (<see cref="HealthCheckSqlTemplates"/> — internal-only-
/// tjekkene inkluderet), men direkte mod Saperas SQL-server for den tenant SyncTool er logget ind paa
/// (platform = sessionens <c>TargetPlatform</c>, branch = <c>MisaviaBranch</c>-parameteren, skema
/// slaet op i tenant-tabellen <c>[{Platform}#{branch}#ApplicationBuilder].dbo.Tenants</c> ud fra
/// tenant-id).
///
/// Forbindelsen findes i denne raekkefoelge: sessionens egen forbindelsesstreng, MisaviaConnectionString
/// som global parameter i sessionens .ssd, der falder tilbage til MisaviaConnectionString fra SyncTools
/// KeyValueSettings (App.config — globale app-settings) og endelig til en MisaviaConnectionString-parameter
/// vaerdi i et tilfaeldigt Internal-HC-trin. Forbindelsesstrengen kan vaere i ODBC-format og konverteres
/// i saa fald til ADO.NET-format inden der oprettes forbindelse.
/// Resultatet gemmes i helsetjekfolderen (det sidste koersel, saa spoergsmaal kan foelges
/// op uden at gentage en kostbar sweep), og en afbrudt koersel annulleres via token'et.
/// </summary>
public static class MisaviaHealthCheck
{
    /// <summary>Parameteren i Misavia Health Check-modulens .ssd der holder Saperas SQL-forbindelsesstreng.</summary>
    public const string ConnectionSetting = "MisaviaConnectionString";

    /// <summary>Parameteren i Misavia Health Check-modulens .ssd der holder platformens brancenavn (f.eks. master) — bruges til at skelne Saperas parallelle brancher i databasenavnet.</summary>
    public const string BranchSetting = "MisaviaBranch";

    // handlingen hvis trin kan holde forbindelsesstrengen
    private const string InternalHealthCheckActionName = "Internal Health Check Sync";

    /// <summary>
    /// Caps the sample rows kept per check; the finding count and impact sum still cover every row.
    /// </summary>
    private const int SamplesPerCheck = 5;   // eksempler pr. tjek i rapporten
    /// <summary>
    /// Applies to each check query, so one sweep can last many times this long across all checks.
    /// </summary>
    private const int CommandTimeoutSeconds = 300;

    /// <summary>
    /// Platform and branch are spliced unquoted into database names, so only letters, digits and
    /// underscore may pass.
    /// </summary>
    private static readonly Regex DatabaseSegment = new("^[A-Za-z0-9_]+$", RegexOptions.Compiled);

    // sidste resultat pr. session (platform#tenant paa TargetPlatform): paa disk saa det overlever genstart, og i hukommelsen foerst.
    private static readonly ConcurrentDictionary<string, HealthCheckReport> LastReports = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Den sidste succesfulde rapport for sessionens platform+tenant (i hukommelse, ellers det sidst
    /// gemte JSON i helsetjekfolderen), naar den er yngre end <paramref name="maxAge"/>; ellers null —
    /// kaldet kører da et nyt sweep.
    /// </summary>
    public static HealthCheckReport? Recent(ModelController modelController, TimeSpan maxAge)
    {
        // The key is platform|tenant, so two sessions on the same tenant share one cached report.
        var key = Key(modelController);
        var report = LastReports.TryGetValue(key, out var memory) ? memory : ReadSaved(key);
        // A report without a timestamp, which only a not-run report has, never counts as recent.
        return report is not null && report.At is { } at && DateTime.Now - at <= maxAge ? report : null;
    }

    /// <summary>Sessionens platform+tenant — sidst koerte health check overlever SyncTool-genstart, i Watcherens delte .crsdata-rodmappe (ligesom splittestilstanden), under HealthCheck\ — hukommelsen er blot et varmt cache ovenpaa.</summary>
    private static string SavedPath(string key)
        => Path.Combine(ModelController.GetRootCompareFolder(), "HealthCheck",
            Regex.Replace(key, @"[^A-Za-z0-9_.-]", "_") + ".json");

    /// <summary>
    /// Any unreadable, missing or malformed file yields null, which makes the caller run a fresh
    /// sweep.
    /// </summary>
    private static HealthCheckReport? ReadSaved(string key)
    {
        try
        {
            var path = SavedPath(key);
            return File.Exists(path) ? JsonSerializer.Deserialize<HealthCheckReport>(File.ReadAllText(path)) : null;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or JsonException)
        {
            // kun et varmt cache — det gemte frembringes ved naeste koersel
            return null;
        }
    }

    private static void Save(string key, HealthCheckReport report)
    {
        // Memory is updated before the disk write, so a failed write still leaves the report
        // cached for this process.
        LastReports[key] = report;
        try
        {
            var path = SavedPath(key);
            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            File.WriteAllText(path, JsonSerializer.Serialize(report));
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            // kun et varmt cache — det gemte frembringes ved naeste koersel
        }
    }

    /// <summary>
    /// Returns a not-run report instead of throwing for setup problems; only cancellation escapes
    /// as an exception.
    /// </summary>
    public static HealthCheckReport Run(ModelController modelController, CancellationToken cancellationToken, string? sessionConnectionString = null)
    {
        var platform = modelController.ActiveSessionInfo.TargetPlatform ?? "";
        var tenant = modelController.ActiveSessionInfo.Tenant ?? "";
        // The branch comes from the .ssd parameter first, then config, and defaults to "master"
        // when both are blank.
        var branch = FirstValue(modelController.GetParameterValue(BranchSetting, false), modelController.GetConfigValue(BranchSetting)) ?? "master";

        if (string.IsNullOrWhiteSpace(platform) || string.IsNullOrWhiteSpace(tenant))
            return NotRun("Ikke logget ind på en tenant: health check'et kører for den tenant SyncTool er logget ind på.", platform, tenant);
        // Tenant is not checked here because it is only ever passed as a SQL parameter.
        if (!DatabaseSegment.IsMatch(platform) || !DatabaseSegment.IsMatch(branch))
            return NotRun($"Platformen '{platform}' eller grenen '{branch}' kan ikke bruges i et databasenavn.", platform, tenant);

        // sessionens connection-string (SslToolContext.ConnectionString — det SSD'en *vil* connecte med) har forrang
        // for de globale settings (app-scope, den forkerte database for flere samtidige sessions).
        var connection = ToSqlClient(!string.IsNullOrWhiteSpace(sessionConnectionString)
            ? CredentialManager.ResolveConnectionStringPassword(CredentialManager.ResolveIfCredRef(sessionConnectionString) ?? "")
            : ResolveConnectionString(modelController));
        // The message names the missing setting so the caller can ask for it.
        if (string.IsNullOrWhiteSpace(connection))
            return NotRun($"Ingen SQL-forbindelse til Misavia er sat op. Sæt '{ConnectionSetting}' (samme forbindelse som Internal Health Check Sync bruger) som global parameter i .ssd'en eller i SyncTools KeyValueSettings (App.config) — eller indlæs en .ssd med et '{InternalHealthCheckActionName}'-trin.", platform, tenant, ConnectionSetting);

        string schema;
        try
        {
            // A tenant missing from the Tenants table is turned into an InvalidOperationException
            // so the catch below reports it like a SQL failure.
            schema = ResolveSchema(connection, platform, branch, tenant)
                ?? throw new InvalidOperationException($"Tenanten '{tenant}' findes ikke i Qualara#{platform}#{branch}#ApplicationBuilder.dbo.Tenants.");
        }
        catch (Exception ex) when (ex is SqlException or InvalidOperationException or ArgumentException)
        {
            return NotRun("Kunne ikke finde tenantens skema: " + ex.Message, platform, tenant);
        }

        var findings = HealthCheckRunner.BuildFindingsTable();
        var skipped = new List<string>();
        using (var sqlConnection = new SqlConnection(connection))
        {
            // The schema lookup uses its own connection; this one is held open for the whole
            // sweep.
            try { sqlConnection.Open(); }
            catch (SqlException ex) { return NotRun("Kunne ikke forbinde til Saperas SQL-server: " + ex.Message, platform, tenant); }

            // enheden med Id = -1 (tenantniveau) — null naar den ikke kan slaas op
            var tenantLevel = TenantLevelUnit(sqlConnection, platform, branch, schema);
            // Checks run one after another on the same connection, and a failing check does not
            // stop the rest.
            foreach (var definition in HealthCheckSqlTemplates.All.Concat(HealthCheckSqlTemplates.InternalOnly))
            {
                cancellationToken.ThrowIfCancellationRequested();
                // The template names the Prod03 platform, the master branch and the _s_ schema,
                // and each is replaced here. The "#master#" pattern keeps the hashes so only the
                // branch segment of a database name changes.
                var sql = definition.Sql
                    // StockAccounts-kroppen laeser kontogruppen 'Inventory' fra Accounting-databasen
                    .Replace("__STOCKACCOUNTS_BODY__", "\r\n    SELECT a.Number AS AccountNumber\r\n    FROM Qualara#Prod03#master#Accounting._s_.AccountGroups ag\r\n    INNER JOIN Qualara#Prod03#master#Accounting._s_.AccountGroupAccounts aga ON aga.AccountGroup_Id = ag.Id\r\n    INNER JOIN Qualara#Prod03#master#Accounting._s_.Accounts a ON a.Id = aga.Account_Id\r\n    WHERE ag.SystemName = 'Inventory'")
                    // platform, gren og skema saettes ind i databasenavnene
                    .Replace("Prod03", platform).Replace("#master#", "#" + branch + "#")
                    .Replace("_s_", schema)
                    .Replace("__FREEPCT__", "5")
                    .Replace("__DIFFPCT__", "10")
                    .Replace("__NEG_COUNT__", "1")
                    .Replace("__NEG_VALUE__", "100")
                    .Replace("__FIFO_PCT__", "5")
                    .Replace("__FIFO_ABS__", "2")
                    .Replace("__TIMETRACKER_MONTHS__", "1")
                    .Replace("__TIMETRACKER_OK_COUNT__", "10");
                try
                {
                    using var command = new SqlCommand(sql, sqlConnection) { CommandTimeout = CommandTimeoutSeconds };
                    // Cancelling the token cancels the running command, so a long query does not
                    // have to reach its timeout.
                    using var cancelRegistration = cancellationToken.Register(command.Cancel);
                    using var reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        // fund paa tenantniveau-enheden springes over
                        if (tenantLevel != null && Equals(reader["OrganizationalUnit"], tenantLevel))
                            continue;
                        // The platform is lowercased for the findings table; the tenant is passed
                        // as given.
                        HealthCheckRunner.AddFinding(findings, reader, definition, platform.ToLowerInvariant(), tenant, DBNull.Value);
                    }
                }
                catch (SqlException ex)
                {
                    // A cancel surfaces as a SqlException, so this rethrows it as cancellation
                    // instead of recording the check as failed.
                    cancellationToken.ThrowIfCancellationRequested();
                    // A missing module or table is recorded as skipped, any other SQL error as
                    // failed, and the sweep goes on either way.
                    skipped.Add(SqlErrorClassifier.IsExpectedAbsence(ex)
                        ? $"{definition.Name}: sprunget over (modul/tabel findes ikke): {ex.Message}"
                        : $"{definition.Name}: FEJLEDE: {ex.Message}");
                }
            }
        }

        // One group per check: first non-blank category and hint, lowest severity, and impact
        // summed only when some row has one (otherwise null). Samples are the rows with the
        // largest absolute impact.
        var groups = findings.Rows.Cast<DataRow>()
            .GroupBy(it => (string)it["check_name"])
            .Select(group => new HealthCheckGroup(
                group.Key,
                group.Select(it => it["category"] as string).FirstOrDefault(it => !string.IsNullOrWhiteSpace(it)) ?? "",
                group.Select(it => it["severity"] as int?).Where(it => it.HasValue).Min(),
                group.Count(),
                group.Any(it => it["impact_amount"] is decimal) ? group.Sum(it => (it["impact_amount"] as decimal?) ?? 0m) : null,
                group.Select(it => it["fix_hint"] as string).FirstOrDefault(it => !string.IsNullOrWhiteSpace(it)),
                group.OrderByDescending(it => Math.Abs((it["impact_amount"] as decimal?) ?? 0m)).Take(SamplesPerCheck)
                    .Select(it => new HealthCheckSample(
                        it["organizational_unit"] as string,
                        it["problem"] as string ?? "",
                        Related(it, "related_type_1", "related_entity_1"),
                        Related(it, "related_type_2", "related_entity_2"),
                        it["remark"] as string,
                        it["impact_amount"] as decimal?))
                    .ToList()))
            .OrderBy(it => it.Prio ?? int.MaxValue)   // kritiske helsetjek først
            .ThenByDescending(it => it.Count)
            .ToList();

        // Row count and group count are reported separately, for example "12 fund i 3 tjek".
        var report = new HealthCheckReport(true,
            groups.Count == 0 ? "Health check'et fandt intet." : $"{findings.Rows.Count} fund i {groups.Count} tjek.",
            platform, schema, tenant, DateTime.Now, findings.Rows.Count, groups, skipped);

        // Only runs that reach this point are cached; not-run reports are never saved.
        Save(Key(modelController), report);
        return report;
    }

    /// <summary>Visningsnavnet paa tenantens enhed med Id = -1; null naar den ikke kan laeses.</summary>
    private static string? TenantLevelUnit(SqlConnection connection, string platform, string branch, string schema)
    {
        try
        {
            // Any SQL error, such as a missing Security database, gives null, and then no findings
            // are filtered out.
            using var command = new SqlCommand($"SELECT DisplayName FROM [Qualara#{platform}#{branch}#Security].[{schema}].OrganizationalUnits WHERE Id = -1", connection);
            return command.ExecuteScalar() as string;
        }
        catch (SqlException)
        {
            return null;
        }
    }

    private static string Key(ModelController modelController)
        => modelController.ActiveSessionInfo.TargetPlatform + "|" + modelController.ActiveSessionInfo.Tenant;

    /// <summary>
    /// Success is false and the timestamp is null, so Recent never returns this report.
    /// </summary>
    private static HealthCheckReport NotRun(string message, string platform, string tenant, string? missingSetting = null)
        => new(false, message, platform, null, tenant, null, 0, Array.Empty<HealthCheckGroup>(), Array.Empty<string>(), missingSetting);

    /// <summary>Formatterer et relateret objekt som "Type: navn" (k_type/k_id) — null naar intet relateret er registreret paa raekken.</summary>
    private static string? Related(DataRow row, string typeColumn, string entityColumn)
    {
        // The type without an entity gives null, and an entity without a type is returned bare.
        if (row[entityColumn] is not string entity || string.IsNullOrWhiteSpace(entity))
            return null;
        return row[typeColumn] is string type && !string.IsNullOrWhiteSpace(type) ? $"{type}: {entity}" : entity;
    }

    /// <summary>
    /// Konverterer en forbindelsesstreng af ODBC-formatet (med en <c>Provider=</c>-nøgle) til en brugbar
    /// ADO.NET-SqlConnection-streng — <see cref="SqlConnection"/>-byggeren forstår ikke Provider=-nøglen og
    /// kaster "Keyword not supported: 'provider'". Strenge uden Provider=-nøglen (allerede ADO.NET-format)
    /// returneres uændret.
    /// </summary>
    public static string? ToSqlClient(string? connectionString)
    {
        if (string.IsNullOrWhiteSpace(connectionString))
            return connectionString;

        DbConnectionStringBuilder odbc;
        // A string the generic builder cannot parse is passed through unchanged, so SqlConnection
        // reports the error itself.
        try { odbc = new DbConnectionStringBuilder { ConnectionString = connectionString }; }
        catch (ArgumentException) { return connectionString; }

        // Only strings with a Provider key are rebuilt; others are returned exactly as given.
        if (!odbc.ContainsKey("Provider"))
            return connectionString;

        var sqlClient = new SqlConnectionStringBuilder();
        foreach (string key in odbc.Keys)
        {
            // Keys SqlConnectionStringBuilder rejects, Provider among them, are dropped one by one
            // without failing the conversion.
            try { sqlClient[key] = odbc[key]; }
            catch (ArgumentException) { /* ukendt nøgle — sprunget over */ }
        }
        // An explicit TrustServerCertificate setting in either spelling is kept; only when it is
        // absent is it forced to true.
        if (!odbc.ContainsKey("TrustServerCertificate") && !odbc.ContainsKey("Trust Server Certificate"))
            sqlClient.TrustServerCertificate = true;   // interne servere med selvsignerede certifikater
        return sqlClient.ConnectionString;
    }

    /// <summary>
    /// Returns the first non-blank value, trimmed, or null when all are blank.
    /// </summary>
    private static string? FirstValue(params string?[] values)
        => values.FirstOrDefault(it => !string.IsNullOrWhiteSpace(it))?.Trim();

    /// <summary>MisaviaConnectionString: SSD-global parameter, SyncTools KeyValueSettings, eller en vaerdi i et Internal-HC-trin.</summary>
    private static string? ResolveConnectionString(ModelController modelController)
    {
        // (ModelController.GetParameterValue(name, bool) giver Globals.GetGlobalParameter-værdien i .ssd'en)
        var direct = FirstValue(dep(modelController.GetParameterValue(ConnectionSetting, false)), dep(modelController.GetConfigValue(ConnectionSetting)));
        // The .ssd global parameter wins over App.config, and step values are consulted only when
        // both are blank.
        if (direct != null)
            return direct;
        try
        {
            var settings = modelController.Settings.StepSettings.ToList();
            // The first Internal Health Check Sync step with a non-blank value wins; that value is
            // not passed through dep.
            return settings.Where(it => it.ActionName == InternalHealthCheckActionName).Select(it => it.GetParameterValue(ConnectionSetting)).FirstOrDefault(it => !string.IsNullOrWhiteSpace(it));
        }
        catch (InvalidOperationException)
        {
            return null;   // .NET-session uden .ssd-settings
        }
    }

    /// <summary>
    /// Forbindelse, platform, branch og skema for sessionens tenant paa Saperas SQL-server. <c>null</c> naar
    /// forbindelsen, platformen eller tenantens skema ikke kan bestemmes.
    /// </summary>
    public static SaperaSqlTarget? SqlTarget(ModelController modelController, string? sessionConnectionString)
    {
        var platform = modelController.ActiveSessionInfo.TargetPlatform ?? "";
        var tenant = modelController.ActiveSessionInfo.Tenant ?? "";
        var branch = FirstValue(modelController.GetParameterValue(BranchSetting, false), modelController.GetConfigValue(BranchSetting)) ?? "master";

        // Platform is not checked for blank separately, because the regex already rejects an empty
        // string.
        if (string.IsNullOrWhiteSpace(tenant) || !DatabaseSegment.IsMatch(platform) || !DatabaseSegment.IsMatch(branch))
            return null;

        var connection = ToSqlClient(!string.IsNullOrWhiteSpace(sessionConnectionString)
            ? CredentialManager.ResolveConnectionStringPassword(CredentialManager.ResolveIfCredRef(sessionConnectionString) ?? "")
            : ResolveConnectionString(modelController));
        if (string.IsNullOrWhiteSpace(connection))
            return null;

        try
        {
            var schema = ResolveSchema(connection, platform, branch, tenant);
            return schema is null ? null : new SaperaSqlTarget(connection, platform, branch, schema);
        }
        catch (SqlException)
        {
            return null;
        }
    }

    private static string? ResolveSchema(string connectionString, string platform, string branch, string tenant)
    {
        using var connection = new SqlConnection(connectionString);
        connection.Open();
        // The tenant is passed as a parameter; only the regex-checked platform and branch are
        // interpolated. Soft-deleted tenants are excluded.
        using var command = new SqlCommand($"SELECT TOP 1 Id FROM [Qualara#{platform}#{branch}#ApplicationBuilder].dbo.Tenants WHERE DomainName = @domain AND Deleted_At IS NULL", connection) { CommandTimeout = 60 };
        command.Parameters.AddWithValue("@domain", tenant);
        var id = command.ExecuteScalar();
        // Tenant id 42, for example, gives schema "Tenant_42".
        return id is null or DBNull ? null : $"Tenant_{id}";
    }

    /// <summary>
    /// Forbindelsesstreng laest fra en .ssd/config (global parameter eller config-nøgle): en CREDREF-markør
    /// slaas foerst op, derefter skaffes adgangskoden via CredentialManager.ResolveConnectionStringPassword.
    /// Null naar vaerdien er tom.
    /// </summary>
    internal static string? dep(string? value)
    {
        // Blank input gives null, so FirstValue moves on to the next source.
        if (string.IsNullOrWhiteSpace(value))
            return null;
        return CredentialManager.ResolveConnectionStringPassword(CredentialManager.ResolveIfCredRef(value) ?? "");
    }
}
