using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using System.Threading.Tasks;

namespace Qualara.Ai.Web.ServiceClients;

/// <summary>
/// The operations of ImproveTextApiServiceClient (route "improveText"), which implements this contract.
/// </summary>
public interface IImproveTextApiServiceClient
{
    [MustUseReturnValue]
    Response<ImproveTextResult> ImproveText(ImproveTextCommand command);
}

public interface IImproveTextApiServiceAsyncClient : IImproveTextApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<ImproveTextResult>> ImproveTextAsync(ImproveTextCommand command);
}
