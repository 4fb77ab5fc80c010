/*
 * Rebuilds the search tag dimension and the product-to-tag bridge table from the source on each
 * run. Sync opens one Azure connection and passes it to SyncTags and then SyncBridge, so tags are
 * replaced before the links. The return value is the tag count only, and neither step checks for
 * an empty result before replacing.
 */
using Microsoft.Data.SqlClient;
using System.Data;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

internal class SearchTagsSync : BasePowerBiSync {
   public override string EntityName => "dim_search_tags";

   public SearchTagsSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

   public override int Sync() {
      using var azure = OpenAzureSql();

      int tags = SyncTags(azure);
      Log($"{tags} search tags — rebuilding product bridge...");

      int bridge = SyncBridge(azure);
      Log($"{bridge} product-tag links.");

      return tags;
   }

   private int SyncTags(SqlConnection azure) {
      var dt = new DataTable();
      dt.Columns.Add("tag_id", typeof(int));
      dt.Columns.Add("display_name", typeof(string));
      dt.Columns.Add("tag_type_id", typeof(int));
      dt.Columns.Add("tag_type_name", typeof(string));
      dt.Columns.Add("is_web", typeof(bool));
      dt.Columns.Add("is_brand", typeof(bool));
      dt.Columns.Add("parent_tag_id", typeof(int));

      // The inner join keeps only tags whose TagTypeId matches a SearchTagTypes row, and it copies
      // that type's name and web and brand flags onto each tag.
      string sql = $@"
			SELECT
				st.Id,
				st.DisplayName,
				st.TagTypeId,
				stt.DisplayName,
				stt.IsWeb,
				stt.IsBrand,
				st.ParentSearchTagId
			FROM {T("Inventory", "SearchTags")} st
			JOIN {T("Inventory", "SearchTagTypes")} stt ON stt.Id = st.TagTypeId";

      Log("Querying search tags from Sapera...");

      // The source connection is closed at the end of this block, before BulkReplace writes to
      // Azure.
      using (var sc = OpenSapera()) {
         using var cmd = new SqlCommand(sql, sc);
         cmd.CommandTimeout = 300;
         using var r = cmd.ExecuteReader();

         // Rows are loaded through LoadByOrdinal, so the staging columns are declared in the
         // SELECT order.
         LoadByOrdinal(dt, r);
      }

      return BulkReplace(azure, dt, "dim_search_tags");
   }

   private int SyncBridge(SqlConnection azure) {
      var dt = new DataTable();
      dt.Columns.Add("product_id", typeof(int));
      dt.Columns.Add("tag_id", typeof(int));

      string sql = $@"
			SELECT pst.Product_Id, pst.SearchTag_Id
			FROM {T("Inventory", "ProductSearchTags")} pst";

      using var sc = OpenSapera();
      using var cmd = new SqlCommand(sql, sc);
      cmd.CommandTimeout = 600;
      using var r = cmd.ExecuteReader();

      // The open reader goes straight to BulkReplaceFromReader, with dt describing the two
      // columns. The source connection therefore stays open while the bridge rows are written.
      return BulkReplaceFromReader(azure, r, dt, "bridge_product_search_tags", null);
   }
}
