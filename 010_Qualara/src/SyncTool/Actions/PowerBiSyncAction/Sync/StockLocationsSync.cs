/*
 * Replaces dim_stock_locations with the product locations of the accessible org units.
 * BuildStaging reads them from the source connection into a four-column DataTable, and Sync
 * bulk-replaces the warehouse table with it.
 */
using System;
using System.Data;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync
{
	/// <summary>
	/// dim_stock_locations: product locations resolved to their organisational unit.
	/// Scoped to accessible organisational units.
	/// </summary>
	internal class StockLocationsSync : BasePowerBiSync
	{
		public override string EntityName => "dim_stock_locations";

		public StockLocationsSync( PowerBiSyncContext ctx, SyncStateManager stateManager ) : base( ctx, stateManager )
		{
		}

		public override int Sync()
		{
			Log( "Querying stock locations (full replace)..." );
			DataTable dt = BuildStaging();
			// An empty result returns 0 without opening the warehouse connection, so the existing
			// table is left as it was.
			if ( dt.Rows.Count == 0 )
			{
				Log( "No stock locations found." );
				return 0;
			}

			Log( $"Fetched {dt.Rows.Count} stock locations — replacing..." );
			using SqlConnection azure = OpenAzureSql();
			return BulkReplace( azure, dt, "dim_stock_locations" );
		}

		private DataTable BuildStaging()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add( "id", typeof( int ) );
			dt.Columns.Add( "display_name", typeof( string ) );
			dt.Columns.Add( "ou_id", typeof( int ) );
			dt.Columns.Add( "is_default", typeof( bool ) );

			string sql = $@"
			SELECT pl.Id, pl.DisplayName, pl.OrganizationalUnitId, pl.IsDefault
			FROM {T( "Inventory", "ProductLocations" )} pl
			WHERE pl.OrganizationalUnitId IN ({string.Join( ",", Ctx.AccessibleOuIds )})";

			using SqlConnection remote = OpenSapera();
			using SqlCommand cmd = new SqlCommand( sql, remote );
			cmd.CommandTimeout = 120;
			using SqlDataReader reader = cmd.ExecuteReader();
			while ( reader.Read() )
			{
				// Columns are read by ordinal in SELECT order. A NULL display name is passed to
				// DbVal and a NULL org unit becomes DBNull. Id and IsDefault are read as non-null.
				dt.Rows.Add(
					reader.GetInt32( 0 ),
					DbVal( reader.IsDBNull( 1 ) ? null : reader.GetString( 1 ) ),
					reader.IsDBNull( 2 ) ? (object)DBNull.Value : reader.GetInt32( 2 ),
					reader.GetBoolean( 3 )
				);
			}
			return dt;
		}
	}
}
