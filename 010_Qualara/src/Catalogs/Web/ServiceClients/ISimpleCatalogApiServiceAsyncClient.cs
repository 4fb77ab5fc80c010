using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Catalogs.Web.ServiceClients;

/// <summary>
/// Asynchronous client for simple catalog-related API operations.
/// </summary>
public interface ISimpleCatalogApiServiceAsyncClient : ISimpleCatalogApiServiceClient
{
    /// <summary>
    /// Creates a new simple catalog.
    /// </summary>
    /// <param name="command">
    /// A <code>CreateSimpleCatalogCommand</code> containing the details for the command.
    /// </param>
    [MustUseReturnValue]
    Task<Response<int>> CreateSimpleCatalogAsync(CreateSimpleCatalogCommand command);

    /// <summary>
    /// Returns the catalogs in the system that match the specified criteria.
    /// </summary>
    /// <param name="request">
    /// A <code>GetCatalogsRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, SimpleCatalog>>> GetCatalogsAsync(GetCatalogsRequest request);

    /// <summary>
    /// Returns a simple catalog with the specified Id.
    /// </summary>
    /// <param name="request">
    /// A <code>GetSimpleCatalogRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    Task<Response<GetResult<SimpleCatalog>>> GetSimpleCatalogAsync(GetSimpleCatalogRequest request);

    /// <summary>
    /// Returns a simple catalog with the specified System Name.
    /// </summary>
    /// <param name="request">
    /// A <code>GetSimpleCatalogBySystemNameRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    Task<Response<GetResult<SimpleCatalog>>> GetSimpleCatalogBySystemNameAsync(GetSimpleCatalogBySystemNameRequest request);

    /// <summary>
    /// Returns the simple catalogs with the specified System Names.
    /// </summary>
    /// <param name="request">
    /// A <code>GetSimpleCatalogBySystemNamesRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<string, SimpleCatalog>>> GetSimpleCatalogBySystemNamesAsync(GetSimpleCatalogBySystemNamesRequest request);

    /// <summary>
    /// Returns the simple catalog with the specified id for editing.
    /// </summary>
    /// <param name="request">
    /// A <code>GetSimpleCatalogForEditRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    Task<Response<GetResult<SimpleCatalogResourceEditModel>>> GetSimpleCatalogForEditAsync(GetSimpleCatalogForEditRequest request);

    /// <summary>
    /// Updates a simple catalog.
    /// </summary>
    /// <param name="command">
    /// An <code>UpdateSimpleCatalogCommand</code> containing the details for the command.
    /// </param>
    [MustUseReturnValue]
    Task<Response<Unit>> UpdateSimpleCatalogAsync(UpdateSimpleCatalogCommand command);
}
