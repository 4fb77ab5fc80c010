
using Microsoft.Data.SqlClient;

using System.Data;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync
{
    /// <summary>
    /// User-to-organizational-unit access snapshot used by reports for row filtering.
    /// </summary>
    class UserOuAccessSync : BasePowerBiSync
    {
        public override string EntityName => "dim_user_ou";

        public UserOuAccessSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

        // Snapshot table user_id → ou_id that reports join. Full replace.
        // Effective access from Security.AccessibleOuView, limited to user trustees (Kind = 2).
        // A (user, ou) pair can come from several rows, so it is collapsed to one row.
        public override int Sync()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("user_id", typeof(int));
            dt.Columns.Add("ou_id", typeof(int));

            // HAVING MIN(PermissionValue) = 1 keeps a pair only when every contributing row grants
            // access, so a single 0 for the pair excludes it.
            string sql = $@"
			SELECT v.RootTrusteeId AS user_id, v.ExternalId AS ou_id
			FROM {this.T("Security", "AccessibleOuView")} v
			INNER JOIN {this.T("Security", "Trustees")} t ON t.Id = v.RootTrusteeId AND t.Kind = 2
			WHERE v.PermissionTypeSystemName = 'OrganizationalUnit.Access'
			{this.OuFilter("v.ExternalId")}
			GROUP BY v.RootTrusteeId, v.ExternalId
			HAVING MIN(v.PermissionValue) = 1";

            this.Log("Querying user → organizational unit access (full replace)...");

            using (SqlConnection sourceConn = this.OpenSapera())
            using (SqlCommand cmd = new SqlCommand(sql, sourceConn))
            {
                cmd.CommandTimeout = 300;
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    // An empty result still runs the replace, so the access table is cleared.
                    if (!reader.HasRows)
                    {
                        this.Log("No user OU access rows found.");
                    }
                    else
                    {
                        LoadByOrdinal(dt, reader);
                    }
                }
            }

            this.Log($"Fetched {dt.Rows.Count} user/OU pairs — replacing...");

            using var targetConn = this.OpenAzureSql();
            // Full replace, so access revoked at the source is removed here on the next run.
            int result = this.BulkReplace(targetConn, dt, "dim_user_ou");
            this.Log($"Replaced with {result} user/OU pairs.");
            return result;
        }
    }
}
