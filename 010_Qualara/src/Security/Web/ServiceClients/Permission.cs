/*
 * Pairs a PermissionType with a PermissionValue; the debugger shows the type's SystemName and the
 * value.
 */
using System.Diagnostics;

namespace Qualara.Security.Web.ServiceClients
{
    [DebuggerDisplay("Permission Type={Type.SystemName} Value={Value}")]
    public class Permission
    {
        public PermissionType Type { get; set; }
        public PermissionValue Value { get; set; }
    }
}
