/*
 * Filtered IP address record holding an id, the address string, a description and an
 * organizational unit id. The debugger display shows only the id.
 */
using System.Diagnostics;

namespace Qualara.Security.Web.ServiceClients
{
    [DebuggerDisplay("FilteredIpAddress Id={Id}")]
    public class FilteredIpAddress
    {
        public string Description
        {
            get;
            set;
        }

        public int Id
        {
            get;
            set;
        }

        public string IpAddress
        {
            get;
            set;
        }

        public int OrganizationalUnitId
        {
            get;
            set;
        }
    }
}
