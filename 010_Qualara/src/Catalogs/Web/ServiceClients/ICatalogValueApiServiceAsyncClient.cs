using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Catalogs.Web.ServiceClients;

/// <summary>
/// Asynchronous client for catalog value-related API operations.
/// </summary>
public interface ICatalogValueApiServiceAsyncClient : ICatalogValueApiServiceClient
{
    /// <summary>
    /// Returns the catalog values that belong to the specified catalog.
    /// </summary>
    /// <param name="request">
    /// The <code>GetCatalogValuesRequest</code> with the details for the request.
    /// </param>
    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, CatalogValue>>> GetCatalogValuesAsync(GetCatalogValuesRequest request);

    /// <summary>
    /// Returns the values for the catalogs with the specified system names.
    /// </summary>
    /// <param name="request">
    /// A <code>GetCatalogValuesForCatalogsRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<string, CatalogValuesContainer>>> GetCatalogValuesForCatalogsAsync(GetCatalogValuesForCatalogsRequest request);

    /// <summary>
    /// Checks whether catalog value is enabled or not.
    /// </summary>
    /// <param name="request">
    /// The <code>IsCatalogValueEnabledRequest</code> with the details for the request.
    /// </param>
    [MustUseReturnValue]
    Task<Response<bool>> IsCatalogValueEnabledAsync(IsCatalogValueEnabledRequest request);

    /// <summary>
    /// Checks whether catalog value exists or not.
    /// </summary>
    /// <param name="request">
    /// The <code>IsCatalogValueExistsRequest</code> with the details for the request.
    /// </param>
    [MustUseReturnValue]
    Task<Response<bool>> IsCatalogValueExistsAsync(IsCatalogValueExistsRequest request);
}
