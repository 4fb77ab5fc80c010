/*
 * Synchronous check of whether a global trade item number is unique, with the answer returned as
 * Response<bool>.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IGlobalTradeItemNumberApiServiceClient
{
    [MustUseReturnValue] Response<bool> IsGlobalTradeItemNumberUnique(IsGlobalTradeItemNumberUniqueRequest request);
}
