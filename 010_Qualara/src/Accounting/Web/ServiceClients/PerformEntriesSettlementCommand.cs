/*
 * Command to add new entry settlements and to remove settlement relations by id in one request;
 * both are Optional, so a call may do only one of the two.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Accounting.Web.ServiceClients
{
    public class PerformEntriesSettlementCommand :
        ICommandWithResult<PerformEntriesSettlementResult>,
        IRequest
    {
        public Optional<System.Collections.Generic.IList<EntriesSettlementModel>> NewSettlements { get; set; }
        public Optional<System.Collections.Generic.IList<int>> SettlementRelationIdsToRemove { get; set; }
    }
}
