using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Catalogs.Web.ServiceClients;

/// <summary>
/// Asynchronous client for simple catalog value-related API operations.
/// </summary>
public interface ISimpleCatalogValueApiServiceAsyncClient : ISimpleCatalogValueApiServiceClient
{
    /// <summary>
    /// Creates a new simple catalog value.
    /// </summary>
    /// <param name="command">
    /// A <code>CreateSimpleCatalogValueCommand</code> containing the details for the command.
    /// </param>
    [MustUseReturnValue]
    Task<Response<int>> CreateSimpleCatalogValueAsync(CreateSimpleCatalogValueCommand command);

    /// <summary>
    /// Returns the details of a simple catalog value.
    /// </summary>
    /// <param name="request">
    /// A <code>GetSimpleCatalogValueRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    Task<Response<GetResult<SimpleCatalogValue>>> GetSimpleCatalogValueAsync(GetSimpleCatalogValueRequest request);

    /// <summary>
    /// Returns the simple catalog value with the specified id for editing.
    /// </summary>
    /// <param name="request">
    /// A <code>GetSimpleCatalogValueForEditRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    Task<Response<GetResult<SimpleCatalogValueResourceEditModel>>> GetSimpleCatalogValueForEditAsync(GetSimpleCatalogValueForEditRequest request);

    /// <summary>
    /// Removes a simple catalog value.
    /// </summary>
    /// <param name="command">
    /// A <code>RemoveSimpleCatalogValueCommand</code> containing the details for the command.
    /// </param>
    [MustUseReturnValue]
    Task<Response<Unit>> RemoveSimpleCatalogValueAsync(RemoveSimpleCatalogValueCommand command);

    /// <summary>
    /// Updates a simple catalog value.
    /// </summary>
    /// <param name="command">
    /// An <code>UpdateSimpleCatalogValueCommand</code> containing the details for the command.
    /// </param>
    [MustUseReturnValue]
    Task<Response<Unit>> UpdateSimpleCatalogValueAsync(UpdateSimpleCatalogValueCommand command);
}
