using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Catalogs.Web.ServiceClients;

/// <summary>
/// Client for catalog-related API operations.
/// </summary>
public interface ICatalogApiServiceClient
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
    Response<GetResult<Catalog>> GetCatalogBySystemName(GetCatalogBySystemNameRequest request);
    
    /// <summary>
    /// Gets the catalogs that match the given criteria.
    /// </summary>
    /// <param name="request">
    /// The <code>GetCatalogsRequest</code> with the details for the request.
    /// </param>
    [MustUseReturnValue]
    ResponseList<KeyedResult<int, Catalog>> GetCatalogs(GetCatalogsRequest request);

    /// <summary>
    /// Checks whether catalog is enabled or not.
    /// </summary>
    /// <param name="request">
    /// The <code>IsCatalogEnabledRequest</code> with the details for the request.
    /// </param>
    [MustUseReturnValue]
    Response<bool> IsCatalogEnabled(IsCatalogEnabledRequest request);

    /// <summary>
    /// Checks whether catalog exists or not.
    /// </summary>
    /// <param name="request">
    /// The <code>IsCatalogExistsRequest</code> with the details for the request.
    /// </param>

    [MustUseReturnValue]
    Response<bool> IsCatalogExists(IsCatalogExistsRequest request);

    /// <summary>
    /// Checks whether catalog system name is unique or not.
    /// </summary>
    /// <param name="request">
    /// The <code>IsCatalogSystemNameUniqueRequest</code> with the details for the request.
    /// </param>
    [MustUseReturnValue]
    Response<bool> IsCatalogSystemNameUnique(IsCatalogSystemNameUniqueRequest request);

    /// <summary>
    /// Returns the catalogs in the system performing a search by <code>CatalogPattern</code>,
    /// sorted by name.
    /// </summary>
    /// <param name="request">
    /// The <code>LookupCatalogsRequest</code> with the details for the request.
    /// </param>
    [MustUseReturnValue]
    Response<List<Catalog>> LookupCatalogs(LookupCatalogsRequest request);
}
