/*
 * Command to perform a VAT settlement for one organizational unit, sending settlement details and
 * data, all required; the outcome is a PerformVatSettlementResult.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Accounting.Web.ServiceClients
{
    public class PerformVatSettlementCommand : ICommandWithResult<PerformVatSettlementResult>
    {
        public required VatSettlementDetails Details { get; set; }
        public required int OrganizationalUnitId { get; set; }
        public required VatSettlementData SettlementData { get; set; }
    }
}
