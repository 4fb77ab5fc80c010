/*
 * Category for permission types, carrying a SystemName and a DisplayName as plain settable
 * strings.
 */
using System.Diagnostics;

namespace Qualara.Security.Web.ServiceClients
{
    [DebuggerDisplay("PermissionTypeCategory Id={Id}, SystemName={SystemName}, DisplayName={DisplayName}")]
    public class PermissionTypeCategory
    {
        public string DisplayName { get; set; }
        public string SystemName { get; set; }
    }
}
