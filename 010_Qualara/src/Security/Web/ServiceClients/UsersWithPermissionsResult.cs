/*
 * Holds user ids tied to an optional entity reference with unit. The id list starts empty.
 */
using System.Collections.Generic;

namespace Qualara.Security.Web.ServiceClients;

public class UsersWithPermissionsResult
{
    public EntityReferenceWithUnit? EntityReference { get; set; }

    public IList<int> UserIds { get; set; }

    public UsersWithPermissionsResult()
    {
        UserIds = [];
    }
}
