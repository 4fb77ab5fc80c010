/*
 * Lists the organizational unit ids a trustee belongs to; the list starts empty, not null.
 */
namespace Qualara.Security.Web.ServiceClients
{
    public class TrusteeOusMemberships
    {
        public TrusteeOusMemberships()
        {
            OrganizationalUnitIds = new List<int>();
        }

        public IList<int> OrganizationalUnitIds { get; set; }
        public Trustee Trustee { get; set; }
    }
}
