using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using System.Threading.Tasks;

namespace Qualara.Ai.Web.ServiceClients;

/// <summary>
/// The operations of AiUsageApiServiceClient (route "aiUsage"), which implements this contract.
/// </summary>
public interface IAiUsageApiServiceClient
{
    [MustUseReturnValue]
    Response<AiBilledAmounts> GetAiBilledAmounts(GetAiBilledAmountsRequest request);
}

public interface IAiUsageApiServiceAsyncClient : IAiUsageApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<AiBilledAmounts>> GetAiBilledAmountsAsync(GetAiBilledAmountsRequest request);
}
