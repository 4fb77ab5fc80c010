using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.InternalHealthCheckAction;

/// <summary>
/// Distinguishes "the tenant lacks the feature" from real failures. Deployments differ: a tenant
/// may have no GlAccounts table, or its connection may only see its own schema (cross-schema
/// reference -> invalid object name). Both mean the check cannot run there — expected, not an
/// error — while a broken connection or login failure must stay a visible error.
/// </summary>
internal static class SqlErrorClassifier
{
    // 208 invalid object name, 207 invalid column name,
    // 911 database does not exist / not accessible, 4060 cannot open database.
    public static bool IsExpectedAbsence(SqlException ex)
    {
        // A single matching error among several makes the whole exception count as expected.
        foreach (SqlError err in ex.Errors)
        {
            switch (err.Number)
            {
                case 207:
                // Missing tables or columns, and databases that can't be opened, mean the check
                // doesn't apply to that tenant.
                case 208:
                case 911:
                case 4060:
                    return true;
            }
        }
        return false;
    }
}
