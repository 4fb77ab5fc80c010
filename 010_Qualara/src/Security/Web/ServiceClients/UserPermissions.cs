/*
 * Holds the permission values for one user id. The list starts empty rather than null.
 */
using System.Collections.Generic;

namespace Qualara.Security.Web.ServiceClients;

public class UserPermissions
{
    public IList<PermissionValue> PermissionValues { get; set; }
    public int UserId { get; set; }

    public UserPermissions()
    {
        PermissionValues = [];
    }
}
