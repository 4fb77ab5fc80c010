/*
 * Holds the navigation access names, entity id 1, and identical entity-type and
 * permission-category strings as constants.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public static class ApplicationBuilderNavigationSecurityConstants
    {
        /// <summary>
        /// All four access names begin with navigation.access.
        /// </summary>
        public const string AccessCatalogs = "navigation.access.catalogs";
        public const string AccessCultures = "navigation.access.cultures";
        public const string AccessEventLog = "navigation.access.event.log";
        public const string AccessSettings = "navigation.access.settings";
        public const int EntityId = 1;
        public const string EntityTypeSystemName = "application.builder.navigation";
        public const string PermissionTypeCategorySystemName = "application.builder.navigation";
    }
}
