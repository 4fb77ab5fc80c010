/*
 * Adds awaitable forms of reading and updating purchase settings. Implementers must also satisfy
 * the synchronous interface it extends, and both forms share the same request and command types.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IPurchaseSettingsApiServiceAsyncClient : IPurchaseSettingsApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<GetResult<PurchaseSettings>>> GetPurchaseSettingsAsync(GetPurchaseSettingsRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdatePurchaseSettingsAsync(UpdatePurchaseSettingsCommand command);
}
