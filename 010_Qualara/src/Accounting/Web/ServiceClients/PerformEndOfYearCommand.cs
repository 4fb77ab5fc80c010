/*
 * Command to run end of year for a financial period, with an optional organizational unit id; it
 * returns no result value.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class PerformEndOfYearCommand : ICommand, IRequest
    {
        public required int FinancialPeriodId { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
    }
}
