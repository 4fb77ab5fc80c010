/*
 * Names the VAT settlement to refresh, and its reply type is RefreshVatSettlementStatusResult.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Accounting.Web.ServiceClients;

public class RefreshVatSettlementStatusCommand : ICommandWithResult<RefreshVatSettlementStatusResult>
{
    public required int VatSettlementId { get; set; }
}
