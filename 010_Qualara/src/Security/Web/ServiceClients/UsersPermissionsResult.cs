/*
 * Holds per-unit permission lists for an optional entity reference. The OuPermissions list starts
 * empty.
 */
using System.Collections.Generic;

namespace Qualara.Security.Web.ServiceClients;

public class UsersPermissionsResult
{
    public EntityReference? EntityReference { get; set; }

    public IList<OuPermissions> OuPermissions { get; set; }

    public UsersPermissionsResult()
    {
        OuPermissions = [];
    }
}
