using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// API client for entity type.
/// </summary>
public interface IEntityTypeApiServiceAsyncClient : IEntityTypeApiServiceClient
{
    /// <inheritdoc cref="IEntityTypeApiServiceClient.UpdateEntityType"/>
    [MustUseReturnValue]
    Task<Response<Unit>> UpdateEntityTypeAsync(UpdateEntityTypeCommand command);
}
