/*
 * Command that sets the closed state of one financial period part, chosen by id; it returns Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class MarkFinancialPeriodPartClosedCommand : ICommandWithResult<Core.Contract.Api.Response.Result.Unit>
    {
        /// <summary>
        /// Closed gives the target state, so the same command can both close and reopen a part.
        /// </summary>
        public required bool Closed { get; set; }
        public required int FinancialPeriodPartId { get; set; }
    }
}
