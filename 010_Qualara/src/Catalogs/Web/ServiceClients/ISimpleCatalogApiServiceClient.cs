using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Catalogs.Web.ServiceClients;

/// <summary>
/// Client for simple catalog-related API operations.
/// </summary>
public interface ISimpleCatalogApiServiceClient
{
    /// <summary>
    /// Creates a new simple catalog.
    /// </summary>
    /// <param name="command">
    /// A <code>CreateSimpleCatalogCommand</code> containing the details for the command.
    /// </param>
    [MustUseReturnValue]
    Response<int> CreateSimpleCatalog(CreateSimpleCatalogCommand command);

    /// <summary>
    /// Returns the catalogs in the system that match the specified criteria.
    /// </summary>
    /// <param name="request">
    /// A <code>GetCatalogsRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    ResponseList<KeyedResult<int, SimpleCatalog>> GetCatalogs(GetCatalogsRequest request);

    /// <summary>
    /// Returns a simple catalog with the specified Id.
    /// </summary>
    /// <param name="request">
    /// A <code>GetSimpleCatalogRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    Response<GetResult<SimpleCatalog>> GetSimpleCatalog(GetSimpleCatalogRequest request);

    /// <summary>
    /// Returns a simple catalog with the specified System Name.
    /// </summary>
    /// <param name="request">
    /// A <code>GetSimpleCatalogBySystemNameRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    Response<GetResult<SimpleCatalog>> GetSimpleCatalogBySystemName(GetSimpleCatalogBySystemNameRequest request);

    /// <summary>
    /// Returns the simple catalogs with the specified System Names.
    /// </summary>
    /// <param name="request">
    /// A <code>GetSimpleCatalogBySystemNamesRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    ResponseList<KeyedResult<string, SimpleCatalog>> GetSimpleCatalogBySystemNames(GetSimpleCatalogBySystemNamesRequest request);

    /// <summary>
    /// Returns the simple catalog with the specified id for editing.
    /// </summary>
    /// <param name="request">
    /// A <code>GetSimpleCatalogForEditRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    Response<GetResult<SimpleCatalogResourceEditModel>> GetSimpleCatalogForEdit(GetSimpleCatalogForEditRequest request);

    /// <summary>
    /// Updates a simple catalog.
    /// </summary>
    /// <param name="command">
    /// An <code>UpdateSimpleCatalogCommand</code> containing the details for the command.
    /// </param>
    [MustUseReturnValue]
    Response<Unit> UpdateSimpleCatalog(UpdateSimpleCatalogCommand command);

}
