/*
 * Holds the menu-layout system names, entity id and permission category as constants. The three
 * edit system names share the prefix ApplicationBuilder.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public static class ApplicationBuilderMenuLayoutConstants
    {
        public const string EditGlobalMenuLayoutSystemName = "ApplicationBuilder.EditGlobalMenuLayout";
        public const string EditUserGroupMenuLayoutSystemName = "ApplicationBuilder.EditUserGroupMenuLayout";
        public const string EditUserMenuLayoutSystemName = "ApplicationBuilder.EditUserMenuLayout";
        public const int EntityId = 1;
        /// <summary>
        /// EntityTypeSystemName and PermissionTypeCategorySystemName hold the same string but are
        /// separate constants, so changing one leaves the other as is.
        /// </summary>
        public const string EntityTypeSystemName = "application.builder.menu.layout";
        public const string MenuLayoutGroupDisplayName = "Menu Layout";
        public const string PermissionTypeCategorySystemName = "application.builder.menu.layout";
    }
}
