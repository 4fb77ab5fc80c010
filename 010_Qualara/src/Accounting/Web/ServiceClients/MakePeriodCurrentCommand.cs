/*
 * Command asking to make one financial period current, identified by its id; its result is the
 * empty Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Accounting.Web.ServiceClients
{
    public class MakePeriodCurrentCommand : ICommandWithResult<Core.Contract.Api.Response.Result.Unit>
    {
        public required int FinancialPeriodId { get; set; }
    }
}
