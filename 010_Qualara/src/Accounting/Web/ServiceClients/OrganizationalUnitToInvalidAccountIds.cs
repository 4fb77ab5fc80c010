/*
 * Pairs an organizational unit with the ids of its invalid accounts; the constructor starts with
 * an empty list, while OrganizationalUnit stays null until set.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class OrganizationalUnitToInvalidAccountIds
    {
        public IList<int> InvalidAccountIds { get; set; }
        public EntityDescriptor OrganizationalUnit { get; set; }


        public OrganizationalUnitToInvalidAccountIds()
        {
            InvalidAccountIds = new List<int>();
        }
    }
}
