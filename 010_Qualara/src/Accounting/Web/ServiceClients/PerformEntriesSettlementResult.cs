/*
 * Settlement outcome as a result code plus a list of entry ids; the constructor starts that list
 * empty.
 */
using System.Collections.Generic;


namespace Qualara.Accounting.Web.ServiceClients
{
    public class PerformEntriesSettlementResult
    {
        public PerformEntriesSettlementResultCode Code { get; set; }
        public IList<int> EntryIds { get; set; }


        public PerformEntriesSettlementResult()
        {
            EntryIds = new List<int>();
        }
    }
}
