/*
 * Holds one layout system name. Its value equals RoleSystemNames.OrganizationalUnit, yet the two
 * are separate constants.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.Actors.Web.ServiceClients
{
    public static class OrganizationalUnitRoleConstants
    {
        public const string OrganizationalUnitLayoutSystemName = "OrganizationalUnit";
    }
}
