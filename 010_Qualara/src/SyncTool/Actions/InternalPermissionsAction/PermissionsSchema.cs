/*
 * Holds T-SQL CREATE TABLE scripts for the dbo.perm_* tables as string constants; the class runs
 * nothing itself. Each script first looks the table name up in sys.tables within the dbo schema.
 * Rerunning a script therefore does nothing to a table that exists, which also means a column
 * later added to a script never reaches a table created earlier. perm_effective and
 * perm_assignments take rows whose columns partly come from the query aliases in
 * PermissionsSqlTemplates and partly must be filled in beside them.
 */
namespace Qualara.SyncTool.Actions.InternalPermissionsAction
{
    /// <summary>
    /// DDL for the Azure-side perm_* tables. Adds sync metadata: a sync timestamp
    /// and a platform column so tenants with colliding names on different platforms
    /// stay distinct.
    ///
    /// Each table is created only when it is missing: an object that already exists
    /// is left untouched.
    /// </summary>
    internal static class PermissionsSchema
    {
        /// <summary>
        /// platform is the primary key, so inserting a second row with the same platform value
        /// fails rather than adding a row.
        /// </summary>
        public const string CreateDimPlatforms = @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'perm_dim_platforms' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.perm_dim_platforms (
    platform     VARCHAR(50)    NOT NULL PRIMARY KEY,
    synced_at    DATETIMEOFFSET NOT NULL
)";

        /// <summary>
        /// No key is declared here, so the table itself accepts several rows with the same tenant
        /// and platform; is_demo and is_template are required bits with no default.
        /// </summary>
        public const string CreateDimTenants = @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'perm_dim_tenants' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.perm_dim_tenants (
    tenant       VARCHAR(255)   NOT NULL,
    platform     VARCHAR(50)    NOT NULL,
    schema_name  VARCHAR(100)   NOT NULL,
    is_demo      BIT            NOT NULL,
    is_template  BIT            NOT NULL,
    synced_at    DATETIMEOFFSET NOT NULL
)";

        /// <summary>
        /// id is an identity column, so each insert gets a fresh id unrelated to any source key.
        /// EffectiveSql returns trustee_kind and effective_value as numbers while these columns are
        /// VARCHAR(10) text, so 2 must become 'Deny' or 'User' before insert. platform, tenant,
        /// is_system, is_ou_scoped, ou_name, is_allowed and synced_at are not in that query.
        /// </summary>
        public const string CreateEffective = @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'perm_effective' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.perm_effective (
    id                   INT IDENTITY(1,1) PRIMARY KEY,
    platform             VARCHAR(50)    NOT NULL,
    tenant               VARCHAR(255)   NOT NULL,
    trustee_id           INT            NOT NULL,
    trustee_name         NVARCHAR(255)  NOT NULL,
    trustee_display_name NVARCHAR(255)  NULL,
    trustee_kind         VARCHAR(10)    NOT NULL,   -- 'User' / 'Group'
    is_system            BIT            NOT NULL,    -- heuristic: admin/api/synctool/service account
    email                NVARCHAR(255)  NULL,
    is_disabled          BIT            NULL,        -- NULL for groups
    permission           VARCHAR(200)   NOT NULL,
    is_ou_scoped         BIT            NOT NULL,    -- permission is defined per organizational unit
    ou_name              NVARCHAR(255)  NULL,        -- the OU it applies to (when is_ou_scoped = 1)
    entity_type          VARCHAR(100)   NULL,        -- raw EntityTypeSystemName
    entity_external_id   INT            NULL,
    entity_display_name  NVARCHAR(255)  NULL,
    effective_value      VARCHAR(10)    NOT NULL,    -- 'Allow' / 'Deny'
    is_allowed           BIT            NOT NULL,
    synced_at            DATETIMEOFFSET NOT NULL
)";

        /// <summary>
        /// Holds one row per permission row a trustee reaches, not one per permission.
        /// AssignmentsSql returns value and defined_on_kind as 1/2 numbers for text columns, and it
        /// does not return platform, tenant, is_allowed, via_group, is_ou_scoped, ou_name or
        /// synced_at.
        /// </summary>
        public const string CreateAssignments = @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'perm_assignments' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.perm_assignments (
    id                       INT IDENTITY(1,1) PRIMARY KEY,
    platform                 VARCHAR(50)    NOT NULL,
    tenant                   VARCHAR(255)   NOT NULL,
    trustee_id               INT            NOT NULL,
    trustee_name             NVARCHAR(255)  NOT NULL,
    trustee_kind             VARCHAR(10)    NOT NULL,
    permission               VARCHAR(200)   NOT NULL,
    value                    VARCHAR(10)    NOT NULL,   -- 'Allow' / 'Deny'
    is_allowed               BIT            NOT NULL,
    defined_on_trustee_id    INT            NOT NULL,
    defined_on_trustee_name  NVARCHAR(255)  NULL,
    defined_on_kind          VARCHAR(10)    NOT NULL,
    via_group                BIT            NOT NULL,   -- defined on a group, not the trustee itself
    is_ou_scoped             BIT            NOT NULL,
    ou_name                  NVARCHAR(255)  NULL,
    entity_type              VARCHAR(100)   NULL,
    entity_external_id       INT            NULL,
    entity_display_name      NVARCHAR(255)  NULL,
    synced_at                DATETIMEOFFSET NOT NULL
)";
    }
}
