/*
 * Reserved names for report parameters: connection string, culture, current user and unit, entity
 * ids, timezone and output flags. Each const is compiled into callers, so renaming a value
 * requires rebuilding them.
 */
#nullable enable

namespace Qualara.Reports.Web.ServiceClients
{
	public static class PredefinedParameters
	{
		public const string ConnectionStringParameter = "connectionString";
		public const string CultureName = "cultureName";
		public const string CurrentOrganizationalUnitId = "currentOrganizationalUnitId";
		public const string CurrentUserId = "currentUserId";
		public const string IsEmailAttachment = "isEmalAttachment";
		public const string IsXlsx = "isXlsx";
		public const string ParentEntityId = "parentEntityId";
		public const string SelectedEntityId = "selectedEntityId";
		public const string Timezone = "timezone";
	}
}
