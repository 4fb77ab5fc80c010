/*
 * Pairs an appendix number with an organizational unit id.
 */
namespace Qualara.Accounting.Web.ServiceClients;
public class AppendixNumberAndOrganizationalUnit {
    public int AppendixNumber { get; set; }
    public int OrganizationalUnitId { get; set; }
}
