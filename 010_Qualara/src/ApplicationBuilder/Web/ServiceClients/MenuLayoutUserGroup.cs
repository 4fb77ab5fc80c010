/*
 * Links a menu layout to one user group through UserGroupId, under its own Id.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    [DebuggerDisplay("MenuLayoutUserGroup Id={Id}")]
    public class MenuLayoutUserGroup
    {
        public int Id { get; set; }
        public int UserGroupId { get; set; }
    }
}
