/*
 * Holds the two SELECT statements run against each tenant schema, with the schema written as the
 * token _s_. EffectiveSql folds every permission a root trustee reaches into one row per
 * permission and entity. AssignmentsSql keeps each permission row along with the trustee it was
 * defined on.
 */
namespace Qualara.SyncTool.Actions.InternalPermissionsAction
{
    /// <summary>
    /// The two queries executed against each tenant schema. The schema name
    /// placeholder <see cref="SchemaPlaceholder"/> is replaced per tenant.
    ///
    /// Column aliases match the perm_* DDL column names.
    /// </summary>
    internal static class PermissionsSqlTemplates
    {
        /// <summary>
        /// _s_ occurs in each query only as the schema prefix of the four views and tables; keep it
        /// out of new aliases or literals, or they would be rewritten with the schema.
        /// </summary>
        public const string SchemaPlaceholder = "_s_";
        public const string OuEntityTypeSystemName = "Security.OrganizationalUnit";

        /// <summary>
        /// Groups by root trustee, permission and entity, so rows from each TrusteeId that
        /// MembershipsView pairs with the root merge into one. For example, Allow (1) on the user
        /// plus Deny (2) via a group gives MAX = 2. The LEFT JOIN keeps groups, which have no Users
        /// row.
        /// </summary>
        public const string EffectiveSql = @"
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
    pv.PermissionTypeSystemName, pv.EntityTypeSystemName, pv.ExternalId, pv.DisplayName;";

        /// <summary>
        /// Without GROUP BY, the same permission can repeat for one root trustee with different
        /// defined_on_trustee_id values. dt is an inner join, and the DeleteInfo_At filter applies
        /// only to rt.
        /// </summary>
        public const string AssignmentsSql = @"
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
  AND rt.DeleteInfo_At IS NULL;";
    }
}
