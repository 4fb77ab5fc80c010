/*
 * Links a ListSettings to one user group by UserGroupId, using the same reference and nullable id
 * pairing as the organizational unit link.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    [DebuggerDisplay("ListSettingsUserGroup Id={Id}")]
    public class ListSettingsUserGroup
    {
        public int Id { get; set; }
        public ListSettings ListSettings { get; set; }
        public int? ListSettingsId { get; set; }
        public int UserGroupId { get; set; }
    }
}
