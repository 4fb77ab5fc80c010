/*
 * Lists standard accounts reported as missing; the constructor starts the list empty so callers
 * can add without a null check.
 */
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class MissingStandardAccountsModel
    {
        public IList<StandardAccount> StandardAccounts { get; set; }


        public MissingStandardAccountsModel()
        {
            StandardAccounts = new List<StandardAccount>();
        }
    }
}
