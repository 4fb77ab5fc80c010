/*
 * Same pairing as the id variant but holds account numbers rather than account ids; the list
 * starts empty and OrganizationalUnit stays null until assigned.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class OrganizationalUnitToInvalidAccounts
    {
        public IList<int> InvalidAccountNumbers { get; set; }
        public EntityDescriptor OrganizationalUnit { get; set; }


        public OrganizationalUnitToInvalidAccounts()
        {
            InvalidAccountNumbers = new List<int>();
        }
    }
}
