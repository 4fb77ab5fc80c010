/*
 * Wraps per-actor settlement results, using the same PerformAutomaticSettlementActorResult type as
 * the general automatic settlement; the list starts empty.
 */
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class PerformDueEntriesAutomaticSettlementResult
    {
        public IList<PerformAutomaticSettlementActorResult> AutomaticSettlementActorResults { get; set; }

        public PerformDueEntriesAutomaticSettlementResult()
        {
            AutomaticSettlementActorResults = new List<PerformAutomaticSettlementActorResult>();
        }
    }
}
