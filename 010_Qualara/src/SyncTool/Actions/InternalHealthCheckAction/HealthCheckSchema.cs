/*
 * SQL Server DDL and one roll-up statement, held as raw string literals. Each CREATE is guarded by
 * IF NOT EXISTS on sys.tables within the dbo schema, so running it against a database where the
 * table already exists does nothing. The health checks table feeds the history table through
 * SnapshotHistory, which groups its rows per platform, tenant and check name.
 */
namespace Qualara.SyncTool.Actions.InternalHealthCheckAction
{
    /// <summary>
    /// DDL statements the step runs against the dest database.
    /// </summary>
    internal static class HealthCheckSchema
    {
        /// <summary>
        /// In a raw literal, the indentation before the closing quotes is stripped from every line,
        /// and the blank first line leaves a leading newline, which SQL Server ignores. Because
        /// platform is the primary key, the table holds at most one row per platform.
        /// </summary>
        public const string CreateDimPlatforms = """

            IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'hc_dim_platforms' AND schema_id = SCHEMA_ID('dbo'))
            CREATE TABLE dbo.hc_dim_platforms (
                platform     VARCHAR(50)    NOT NULL PRIMARY KEY,
                synced_at    DATETIMEOFFSET NOT NULL
            )
            """;

        /// <summary>
        /// No primary key or unique constraint is declared here, so the table accepts more than one
        /// row with the same tenant and platform.
        /// </summary>
        public const string CreateDimTenants = """

            IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'hc_dim_tenants' AND schema_id = SCHEMA_ID('dbo'))
            CREATE TABLE dbo.hc_dim_tenants (
                tenant       VARCHAR(100)   NOT NULL,
                platform     VARCHAR(50)    NOT NULL,
                schema_name  VARCHAR(100)   NOT NULL,
                is_demo      BIT            NOT NULL,
                is_template  BIT            NOT NULL,
                synced_at    DATETIMEOFFSET NOT NULL
            )
            """;

        /// <summary>
        /// id is an IDENTITY that starts at 1 and rises by 1. COL_LENGTH returns NULL for a missing
        /// column, so each guarded ALTER runs only on a table that lacks that column. ALTER appends
        /// columns at the end, after synced_at, which is also where the CREATE puts them, so both
        /// paths give the same column order. A new column therefore needs an entry in the CREATE
        /// list and its own guarded ALTER.
        /// </summary>
        public const string CreateHealthChecksTable = """

            IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'hc_health_checks' AND schema_id = SCHEMA_ID('dbo'))
            CREATE TABLE dbo.hc_health_checks (
                id                  INT IDENTITY(1,1) PRIMARY KEY,
                platform            VARCHAR(50)       NOT NULL,
                tenant              VARCHAR(100)      NOT NULL,
                organizational_unit NVARCHAR(250)     NULL,
                check_name          VARCHAR(100)      NOT NULL,
                problem             NVARCHAR(500)     NOT NULL,
                severity            INT               NOT NULL,
                related_type_1      VARCHAR(50)       NULL,
                related_entity_1    NVARCHAR(4000)    NULL,
                related_type_2      VARCHAR(50)       NULL,
                related_entity_2    NVARCHAR(4000)    NULL,
                remark              NVARCHAR(2000)    NULL,
                synced_at           DATETIMEOFFSET    NOT NULL,
                category            NVARCHAR(30)      NULL,
                impact_amount       DECIMAL(19,2)     NULL,
                fix_hint            NVARCHAR(1000)    NULL
            );
            -- category / impact_amount / fix_hint came after the table: add them to tables created before.
            IF COL_LENGTH('dbo.hc_health_checks', 'category') IS NULL
                ALTER TABLE dbo.hc_health_checks ADD category NVARCHAR(30) NULL;
            IF COL_LENGTH('dbo.hc_health_checks', 'impact_amount') IS NULL
                ALTER TABLE dbo.hc_health_checks ADD impact_amount DECIMAL(19,2) NULL;
            IF COL_LENGTH('dbo.hc_health_checks', 'fix_hint') IS NULL
                ALTER TABLE dbo.hc_health_checks ADD fix_hint NVARCHAR(1000) NULL;
            """;

        /// <summary>
        /// The primary key allows one row per day, platform, tenant and check. A second insert on
        /// the same day would violate that key, so SnapshotHistory must run its DELETE first. For
        /// example, three rows for one check with severities 2, 1 and 3 and impacts -50, 20 and
        /// NULL roll up to findings 3, severity 1 and impact 70, because ABS turns -50 into 50 and
        /// SUM skips the NULL.
        /// </summary>
        public const string CreateHealthChecksHistoryTable = """

            IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'hc_health_checks_history' AND schema_id = SCHEMA_ID('dbo'))
            CREATE TABLE dbo.hc_health_checks_history (
                snapshot_date       DATE              NOT NULL,
                platform            VARCHAR(50)       NOT NULL,
                tenant              VARCHAR(100)      NOT NULL,
                check_name          VARCHAR(100)      NOT NULL,
                category            NVARCHAR(30)      NULL,
                severity            INT               NOT NULL,
                findings            INT               NOT NULL,
                impact_amount       DECIMAL(19,2)     NULL,
                CONSTRAINT PK_hc_health_checks_history PRIMARY KEY (snapshot_date, platform, tenant, check_name)
            )
            """;

        /// <summary>
        /// Roll the just-loaded hc_health_checks up into the per check daily history (one findings row per tenant and
        /// check).
        /// The Romance Standard Time date is computed here.
        /// Re-runs within the same day replace that day's rows.
        /// </summary>
        public const string SnapshotHistory = """

            DELETE FROM dbo.hc_health_checks_history WHERE snapshot_date = CAST(SYSDATETIMEOFFSET() AT TIME ZONE 'Romance Standard Time' AS DATE);
            INSERT INTO dbo.hc_health_checks_history (snapshot_date, platform, tenant, check_name, category, severity, findings, impact_amount)
            SELECT CAST(SYSDATETIMEOFFSET() AT TIME ZONE 'Romance Standard Time' AS DATE), platform, tenant, check_name,
                   MAX(category), MIN(severity), COUNT(*), SUM(ABS(impact_amount))
            FROM dbo.hc_health_checks
            GROUP BY platform, tenant, check_name;
            """;
    }
}
