/*
 * Unsettled decimal amount for one actor within one organizational unit.
 */
namespace Qualara.Accounting.Web.ServiceClients;
public class ActorUnsettledInfo {
    public int ActorId { get; set; }
    public int OrganizationalUnitId { get; set; }
    public decimal UnsettledAmount { get; set; }
}
