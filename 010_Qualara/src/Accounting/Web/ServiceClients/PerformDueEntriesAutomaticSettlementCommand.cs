/*
 * Command to settle due entries automatically in a required mode; it returns per-actor results
 * through PerformDueEntriesAutomaticSettlementResult.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Accounting.Web.ServiceClients
{
    public class PerformDueEntriesAutomaticSettlementCommand :
        ICommandWithResult<PerformDueEntriesAutomaticSettlementResult>,
        IRequest
    {
        public required DueEntriesAutomaticSettlementMode Mode { get; set; }
    }
}
