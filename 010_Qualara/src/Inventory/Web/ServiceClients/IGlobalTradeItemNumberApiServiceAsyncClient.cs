/*
 * Adds a Task-returning uniqueness check to the synchronous global trade item number contract it
 * extends, so implementers supply both forms.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IGlobalTradeItemNumberApiServiceAsyncClient : IGlobalTradeItemNumberApiServiceClient
{
    [MustUseReturnValue] Task<Response<bool>> IsGlobalTradeItemNumberUniqueAsync(IsGlobalTradeItemNumberUniqueRequest request);
}
