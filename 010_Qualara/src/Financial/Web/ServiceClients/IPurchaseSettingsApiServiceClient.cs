/*
 * Declares synchronous reading and updating of purchase settings.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IPurchaseSettingsApiServiceClient
{
    [MustUseReturnValue]
    Response<GetResult<PurchaseSettings>> GetPurchaseSettings(GetPurchaseSettingsRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdatePurchaseSettings(UpdatePurchaseSettingsCommand command);
}
