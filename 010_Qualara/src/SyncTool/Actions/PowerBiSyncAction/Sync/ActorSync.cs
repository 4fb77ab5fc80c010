/*
 * Copies customers and suppliers that changed since the last run from the Sapera database into the
 * destination table, keyed by actor id. Sync reads the last sync time stored under EntityName and
 * hands it to BuildStaging. BuildStaging runs one query and copies each result row into a
 * DataTable. BulkUpsert then writes that table through a new Azure SQL connection. When nothing
 * has changed, the destination connection is never opened and the count is 0.
 */
using Microsoft.Data.SqlClient;
using System.Data;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync
{
	/// <summary>
	/// Incremental sync for eBikeConnect actors (customers and suppliers)
	/// → SharedBI.dim_actors.
	///
	/// Change detection: UpdatedInfo_ModifiedAt + CreatedInfo_ModifiedAt + DeleteInfo_At
	///
	/// Role filter: only customers (Customer role) and suppliers (Supplier role).
	/// Employees and other actors are excluded.
	///
	/// Extended fields:
	///   debtor_category_name   ← Accounting.EffectiveDebtorPreferences → DebtorCategories
	///   creditor_category_name ← Accounting.EffectiveCreditorPreferencesView → CreditorCategories
	///   postal_code/city/country/address_line ← Actors.Addresses (priority chain)
	///   email/phone            ← Actors.ActorEmails/ActorPhones (first by Kind priority)
	///   payment_term_name/days ← Accounting.EffectiveDebtorPreferences → PaymentTerms
	///   customer_identifier    ← Actors.ActorEavFieldValues 'CustomerIdentifier'
	///   supplier_identifier    ← Actors.ActorEavFieldValues 'SupplierIdentifier'
	///   creditor_payment_term_name/days ← EffectiveCreditorPreferencesView → CreditorCategories → PaymentTerms
	/// </summary>
	internal class ActorSync : BasePowerBiSync
	{
		/// <summary>
		/// Key used to look up the last sync time; BulkUpsert is given the table name "dim_actors"
		/// as its own literal, so the two do not follow each other on a rename.
		/// </summary>
		public override string EntityName => "dim_actors";

		public ActorSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

		public override int Sync()
		{
			// The query filters with >=, so actors stamped exactly at this time are fetched again
			// on the next run.
			DateTimeOffset lastSync = StateManager.GetLastSyncAt(EntityName);
			Log($"Querying actors ({SinceText(lastSync)})...");

			DataTable staging = BuildStaging(lastSync);

			// Returns before OpenAzureSql, so a run with no changes makes no destination
			// connection.
			if (staging.Rows.Count == 0)
			{
				Log("No changes.");
				return 0;
			}

			Log($"Fetched {staging.Rows.Count} actors — upserting...");

			using SqlConnection dest = OpenAzureSql();
			// The result of BulkUpsert is returned as the row count for this entity, with actor_id
			// as the match key.
			return BulkUpsert(dest, staging, "dim_actors", "actor_id");
		}

		private DataTable BuildStaging(DateTimeOffset lastSync)
		{
			// Rows.Add below fills columns by position, so the column order here, the SELECT list
			// order and the reader ordinals must stay in step. For example, column 13 is
			// debtor_category_name, the 14th SELECT item and reader ordinal 13.
			var dt = new DataTable();
			dt.Columns.Add("actor_id", typeof(int));
			dt.Columns.Add("actor_text", typeof(string));
			dt.Columns.Add("is_customer", typeof(bool));
			dt.Columns.Add("is_supplier", typeof(bool));
			dt.Columns.Add("first_name", typeof(string));
			dt.Columns.Add("last_name", typeof(string));
			dt.Columns.Add("org_name", typeof(string));
			dt.Columns.Add("org_number", typeof(string));
			dt.Columns.Add("ou_id", typeof(int));
			dt.Columns.Add("is_archived", typeof(bool));
			dt.Columns.Add("is_deleted", typeof(bool));
			// Comes from UpdatedInfo_ModifiedAt only, even though CreatedInfo_ModifiedAt also
			// selects rows, so an actor with no update stamp gets DBNull here.
			dt.Columns.Add("modified_at", typeof(DateTimeOffset));
			dt.Columns.Add("deleted_at", typeof(DateTimeOffset));
			// Both category names and both payment terms take the preference row with the lowest
			// OrganizationalUnitId when an actor has several.
			dt.Columns.Add("debtor_category_name", typeof(string));
			dt.Columns.Add("creditor_category_name", typeof(string));
			// The four address columns come from one address chosen by type: Business, then Home,
			// Invoice, Delivery, Contact, then any other type. An actor with only Invoice and Home
			// addresses gets the Home one because it ranks 2 against 3.
			dt.Columns.Add("postal_code", typeof(string));
			dt.Columns.Add("city", typeof(string));
			dt.Columns.Add("country", typeof(string));
			dt.Columns.Add("address_line", typeof(string));
			// The email with the lowest Kind is used; the phone ranks Kind 2 first, then 1, then
			// 3, then any other.
			dt.Columns.Add("email", typeof(string));
			dt.Columns.Add("phone", typeof(string));
			dt.Columns.Add("payment_term_name", typeof(string));
			dt.Columns.Add("payment_due_days", typeof(int));
			dt.Columns.Add("customer_identifier", typeof(string));
			dt.Columns.Add("supplier_identifier", typeof(string));
			dt.Columns.Add("creditor_payment_term_name", typeof(string));
			dt.Columns.Add("creditor_payment_due_days", typeof(int));

			// Every extra field uses OUTER APPLY with TOP 1 or a scalar subquery, so each actor
			// yields at most one row and unmatched fields come back NULL. The role joins use
			// DISTINCT so that repeated role links do not duplicate actors. The CASE flags are
			// cast to BIT because reader.GetBoolean needs a bit column. Deleted actors pass the
			// filter through DeleteInfo_At, which lets deletions reach the destination as
			// is_deleted.
			string query = $@"
			SELECT
				a.Id,
				a.ActorText,
				CAST(CASE WHEN cr.ActorId IS NOT NULL THEN 1 ELSE 0 END AS BIT),
				CAST(CASE WHEN sr.ActorId IS NOT NULL THEN 1 ELSE 0 END AS BIT),
				pf.FirstName,
				pf.LastName,
				org.OrganizationName,
				org.OrganizationalIdentifier,
				a.CreatedInOuId,
				a.IsArchived,
				CAST(CASE WHEN a.DeleteInfo_At IS NOT NULL THEN 1 ELSE 0 END AS BIT),
				a.UpdatedInfo_ModifiedAt,
				a.DeleteInfo_At,
				(SELECT TOP 1 dc.DisplayName
				 FROM {T("Accounting", "EffectiveDebtorPreferences")} edp
				 JOIN {T("Accounting", "DebtorCategories")} dc ON dc.SystemName = edp.DebtorCategorySystemName
				 WHERE edp.ActorId = a.Id
				 ORDER BY edp.OrganizationalUnitId ASC) AS debtor_category_name,
				(SELECT TOP 1 cc.DisplayName
				 FROM {T("Accounting", "EffectiveCreditorPreferencesView")} ecp
				 JOIN {T("Accounting", "CreditorCategories")} cc ON cc.SystemName = ecp.CreditorCategorySystemName
				 WHERE ecp.ActorId = a.Id
				 ORDER BY ecp.OrganizationalUnitId ASC) AS creditor_category_name,
				addr.PostalCode,
				addr.PostalDistrict,
				addr.Country,
				addr.AddressLine1,
				eml.Address,
				phn.Number,
				pt.DisplayName,
				pt.PaymentDueDays,
				cid.StringValue,
				sid.StringValue,
				cpt.name,
				cpt.due_days
			FROM {T("Actors", "Actors")} a
			LEFT JOIN (
				SELECT DISTINCT atr.ActorId
				FROM {T("Actors", "ActorToRoles")} atr
				JOIN {T("Actors", "Roles")} r ON r.Id = atr.RoleId AND r.SystemName = 'Customer'
			) cr ON cr.ActorId = a.Id
			LEFT JOIN (
				SELECT DISTINCT atr.ActorId
				FROM {T("Actors", "ActorToRoles")} atr
				JOIN {T("Actors", "Roles")} r ON r.Id = atr.RoleId AND r.SystemName = 'Supplier'
			) sr ON sr.ActorId = a.Id
			LEFT JOIN {T("Actors", "PersonFieldsets")} pf ON pf.Id = a.Id
			LEFT JOIN {T("Actors", "OrganizationFieldsets")} org ON org.Id = a.Id
			OUTER APPLY (
				SELECT TOP 1 ad.PostalCode, ad.PostalDistrict, ad.Country, ad.AddressLine1
				FROM {T("Actors", "Addresses")} ad
				JOIN {T("Actors", "AddressTypes")} at ON at.Id = ad.AddressTypeId
				WHERE ad.OwnerId = a.Id
				ORDER BY CASE at.SystemName
					WHEN 'Business' THEN 1
					WHEN 'Home' THEN 2
					WHEN 'Invoice' THEN 3
					WHEN 'Delivery' THEN 4
					WHEN 'Contact' THEN 5
					ELSE 6 END
			) addr
			OUTER APPLY (
				SELECT TOP 1 e.Address
				FROM {T("Actors", "ActorEmails")} ae
				JOIN {T("Actors", "Emails")} e ON e.Id = ae.Email_Id
				WHERE ae.OwnerId = a.Id
				ORDER BY ae.Kind ASC
			) eml
			OUTER APPLY (
				SELECT TOP 1 p.Number
				FROM {T("Actors", "ActorPhones")} ap
				JOIN {T("Actors", "Phones")} p ON p.Id = ap.Phone_Id
				WHERE ap.OwnerId = a.Id
				ORDER BY CASE ap.Kind WHEN 2 THEN 1 WHEN 1 THEN 2 WHEN 3 THEN 3 ELSE 4 END
			) phn
			OUTER APPLY (
				SELECT TOP 1 ptm.DisplayName, ptm.PaymentDueDays
				FROM {T("Accounting", "EffectiveDebtorPreferences")} edp
				JOIN {T("Accounting", "PaymentTerms")} ptm ON ptm.Id = edp.PaymentTermId
				WHERE edp.ActorId = a.Id
				ORDER BY edp.OrganizationalUnitId ASC
			) pt
			OUTER APPLY (
				SELECT TOP 1 ev.StringValue
				FROM {T("Actors", "ActorEavFieldValues")} aev
				JOIN {T("Actors", "EavFieldValues")} ev ON ev.Id = aev.EavFieldValueId
				JOIN {T("Actors", "DataFields")} df ON df.Id = ev.FieldId
				WHERE aev.ActorId = a.Id AND df.SystemName = 'CustomerIdentifier'
			) cid
			OUTER APPLY (
				SELECT TOP 1 ev.StringValue
				FROM {T("Actors", "ActorEavFieldValues")} aev
				JOIN {T("Actors", "EavFieldValues")} ev ON ev.Id = aev.EavFieldValueId
				JOIN {T("Actors", "DataFields")} df ON df.Id = ev.FieldId
				WHERE aev.ActorId = a.Id AND df.SystemName = 'SupplierIdentifier'
			) sid
			OUTER APPLY (
				SELECT TOP 1 cptm.DisplayName AS name, cptm.PaymentDueDays AS due_days
				FROM {T("Accounting", "EffectiveCreditorPreferencesView")} ecp
				JOIN {T("Accounting", "CreditorCategories")} ccp ON ccp.SystemName = ecp.CreditorCategorySystemName
				JOIN {T("Accounting", "PaymentTerms")} cptm ON cptm.Id = ccp.PaymentTermId
				WHERE ecp.ActorId = a.Id
				ORDER BY ecp.OrganizationalUnitId ASC
			) cpt
			WHERE (cr.ActorId IS NOT NULL OR sr.ActorId IS NOT NULL)
			AND (
				a.UpdatedInfo_ModifiedAt >= @lastSync
				OR a.CreatedInfo_ModifiedAt >= @lastSync
				OR (a.DeleteInfo_At IS NOT NULL AND a.DeleteInfo_At >= @lastSync)
			)";

			// The source connection, command and reader are disposed when the method returns,
			// after all rows are buffered into dt.
			using var conn = OpenSapera();
			using var cmd = new SqlCommand(query, conn);
			// Typed as DateTimeOffset so the comparison against the stored sync time keeps its
			// offset.
			cmd.Parameters.Add("@lastSync", SqlDbType.DateTimeOffset).Value = lastSync;
			// 300 seconds, up from the 30-second default, to allow for the many per-actor
			// subqueries.
			cmd.CommandTimeout = 300;
			using var reader = cmd.ExecuteReader();
			while (reader.Read())
			{
				// String ordinals go through DbVal after a null check, while nullable ints and
				// dates map straight to DBNull.Value. Ordinals 2, 3 and 10 are CASE results, so
				// they are never NULL.
				dt.Rows.Add(
					reader.GetInt32(0),
					DbVal(reader.IsDBNull(1) ? null : reader.GetString(1)),
					reader.GetBoolean(2),
					reader.GetBoolean(3),
					DbVal(reader.IsDBNull(4) ? null : reader.GetString(4)),
					DbVal(reader.IsDBNull(5) ? null : reader.GetString(5)),
					DbVal(reader.IsDBNull(6) ? null : reader.GetString(6)),
					DbVal(reader.IsDBNull(7) ? null : reader.GetString(7)),
					reader.IsDBNull(8) ? DBNull.Value : reader.GetInt32(8),
					reader.GetBoolean(9),
					reader.GetBoolean(10),
					reader.IsDBNull(11) ? DBNull.Value : reader.GetDateTimeOffset(11),
					reader.IsDBNull(12) ? DBNull.Value : reader.GetDateTimeOffset(12),
					DbVal(reader.IsDBNull(13) ? null : reader.GetString(13)),
					DbVal(reader.IsDBNull(14) ? null : reader.GetString(14)),
					DbVal(reader.IsDBNull(15) ? null : reader.GetString(15)),
					DbVal(reader.IsDBNull(16) ? null : reader.GetString(16)),
					DbVal(reader.IsDBNull(17) ? null : reader.GetString(17)),
					DbVal(reader.IsDBNull(18) ? null : reader.GetString(18)),
					DbVal(reader.IsDBNull(19) ? null : reader.GetString(19)),
					DbVal(reader.IsDBNull(20) ? null : reader.GetString(20)),
					DbVal(reader.IsDBNull(21) ? null : reader.GetString(21)),
					reader.IsDBNull(22) ? DBNull.Value : reader.GetInt32(22),
					DbVal(reader.IsDBNull(23) ? null : reader.GetString(23)),
					DbVal(reader.IsDBNull(24) ? null : reader.GetString(24)),
					DbVal(reader.IsDBNull(25) ? null : reader.GetString(25)),
					reader.IsDBNull(26) ? DBNull.Value : reader.GetInt32(26));
			}
			return dt;
		}
	}
}
