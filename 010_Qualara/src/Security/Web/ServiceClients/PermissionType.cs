/*
 * Permission type described by a category, a system name, a display name and a description; the
 * debugger display reads SystemName.
 */
using System.Diagnostics;

namespace Qualara.Security.Web.ServiceClients
{
    [DebuggerDisplay("PermissionType Id={Id} Name={SystemName}")]
    public class PermissionType
    {
        public PermissionTypeCategory Category { get; set; }
        public string Description { get; set; }
        public string DisplayName { get; set; }
        public string SystemName { get; set; }
    }
}
