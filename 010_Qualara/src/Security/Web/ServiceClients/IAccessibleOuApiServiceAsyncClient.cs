using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// API client for the accessible organizational unit.
/// </summary>
public interface IAccessibleOuApiServiceAsyncClient : IAccessibleOuApiServiceClient
{
    /// <inheritdoc cref="IAccessibleOuApiServiceClient.ResetAccessibleOuProjections"/>
    [MustUseReturnValue]
    Task<Response<Unit>> ResetAccessibleOuProjectionsAsync(ResetAccessibleOuProjectionsCommand command);
}
