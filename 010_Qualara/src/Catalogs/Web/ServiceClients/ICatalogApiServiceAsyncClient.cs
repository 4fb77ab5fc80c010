using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Catalogs.Web.ServiceClients;

/// <summary>
/// Asynchronous client for catalog-related API operations.
/// </summary>
public interface ICatalogApiServiceAsyncClient : ICatalogApiServiceClient
{
    /// <summary>
    /// Gets the catalog by its <code> System Name</code>.
    /// </summary>
    /// <param name="request">
    /// The <code>GetCatalogBySystemNameRequest</code> with the details for the request.
    /// </param>
    /// <remarks>
    /// Note: This refers to the catalog's system name, not the entity system name.
    /// </remarks>
    [MustUseReturnValue]
    Task<Response<GetResult<Catalog>>> GetCatalogBySystemNameAsync(GetCatalogBySystemNameRequest request);

    /// <summary>
    /// Gets the catalogs that match the given criteria.
    /// </summary>
    /// <param name="request">
    /// The <code>GetCatalogsRequest</code> with the details for the request.
    /// </param>
    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, Catalog>>> GetCatalogsAsync(GetCatalogsRequest request);

    /// <summary>
    /// Checks whether catalog is enabled or not.
    /// </summary>
    /// <param name="request">
    /// The <code>IsCatalogEnabledRequest</code> with the details for the request.
    /// </param>
    [MustUseReturnValue]
    Task<Response<bool>> IsCatalogEnabledAsync(IsCatalogEnabledRequest request);

    /// <summary>
    /// Checks whether catalog exists or not.
    /// </summary>
    /// <param name="request">
    /// The <code>IsCatalogExistsRequest</code> with the details for the request.
    /// </param>
    [MustUseReturnValue]
    Task<Response<bool>> IsCatalogExistsAsync(IsCatalogExistsRequest request);

    /// <summary>
    /// Checks whether catalog system name is unique or not.
    /// </summary>
    /// <param name="request">
    /// The <code>IsCatalogSystemNameUniqueRequest</code> with the details for the request.
    /// </param>
    [MustUseReturnValue]
    Task<Response<bool>> IsCatalogSystemNameUniqueAsync(IsCatalogSystemNameUniqueRequest request);

    /// <summary>
    /// Returns the catalogs in the system performing a search by <code>CatalogPattern</code>,
    /// sorted by name.
    /// </summary>
    /// <param name="request">
    /// The <code>LookupCatalogsRequest</code> with the details for the request.
    /// </param>
    [MustUseReturnValue]
    Task<Response<List<Catalog>>> LookupCatalogsAsync(LookupCatalogsRequest request);
}
