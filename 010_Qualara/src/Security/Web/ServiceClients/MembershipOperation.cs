/*
 * One membership change: a MembershipOperationType applied to a GroupId and a TrusteeReference,
 * with OrganizationalUnitId nullable unlike GroupId.
 */
namespace Qualara.Security.Web.ServiceClients
{
    public class MembershipOperation
    {
        public int GroupId { get; set; }
        public MembershipOperationType Operation { get; set; }
        public int? OrganizationalUnitId { get; set; }
        public TrusteeReference Trustee { get; set; }
    }
}
