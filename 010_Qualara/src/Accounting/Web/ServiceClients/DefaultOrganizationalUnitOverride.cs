/*
 * Either an organizational unit id or a flag to inherit the category's default unit.
 */
using Qualara.Accounting.Web.ServiceClients;
using Newtonsoft.Json;

namespace Qualara.Accounting.Web.ServiceClients;

public class DefaultOrganizationalUnitOverride
{
    public int? EntityId { get; set; }

    public bool InheritFromCategory { get; set; }
}
