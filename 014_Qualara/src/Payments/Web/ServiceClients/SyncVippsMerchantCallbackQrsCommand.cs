/*
 * Command that names a Vipps sales unit by required id, so its callback QRs are synced.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

public class SyncVippsMerchantCallbackQrsCommand : ICommand
{
    public required int VippsSalesUnitId { get; set; }
}
