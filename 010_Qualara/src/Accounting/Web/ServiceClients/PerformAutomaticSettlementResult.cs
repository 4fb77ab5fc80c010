/*
 * Holds one result per actor from an automatic settlement run; the list starts empty rather than
 * null.
 */
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class PerformAutomaticSettlementResult
    {
        public IList<PerformAutomaticSettlementActorResult> ActorResults { get; set; }

        public PerformAutomaticSettlementResult()
        {
            ActorResults = new List<PerformAutomaticSettlementActorResult>();
        }
    }
}
