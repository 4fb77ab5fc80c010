/*
 * Declares the task-returning half of the product dashboard tab client: creating, editing,
 * deleting and reordering tabs, looking them up by request or by system name, listing them per
 * organizational unit, and adding them to lower inheritance levels or resetting the list to the
 * parent level. Because it inherits IProductDashboardTabApiServiceClient, an implementer provides
 * each operation twice, and a caller typed to this interface can pick either form. Mutating
 * commands resolve to Response<Unit> except creation, which yields an int.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IProductDashboardTabApiServiceAsyncClient : IProductDashboardTabApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> AddProductDashboardTabToInheritanceLevelsBelowAsync(AddProductDashboardTabToInheritanceLevelsBelowCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> ChangeProductDashboardTabOrderAsync(ChangeProductDashboardTabOrderCommand command);

    [MustUseReturnValue]
    Task<Response<int>> CreateProductDashboardTabAsync(CreateProductDashboardTabCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> DeleteProductDashboardTabAsync(DeleteProductDashboardTabCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<ProductDashboardTab>>> GetProductDashboardTabAsync(GetProductDashboardTabRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<ProductDashboardTab>>> GetProductDashboardTabBySystemNameAsync(GetProductDashboardTabBySystemNameRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<ListInheritanceRecordModel<ProductDashboardTab>>>> GetProductDashboardTabsByOrganizationUnitAsync(GetProductDashboardTabsByOrganizationUnitRequest request);

    /// <summary>
    /// Returns an IList, whereas GetUsedProductShortcutsAsync returns a concrete List, so callers
    /// of this method can count only on IList members.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<ProductDashboardTabProductReference>>> GetProductReferencesAsync(GetProductReferencesRequest request);

    [MustUseReturnValue]
    Task<Response<List<string>>> GetUsedProductShortcutsAsync(GetUsedProductShortcutsRequest request);

    /// <summary>
    /// The answer is a bool inside the Response, so a caller has to read both the Response and its
    /// payload to learn whether the name is unique.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<bool>> IsProductDashboardTabSystemNameUniqueAsync(IsProductDashboardTabSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> ResetProductDashboardTabListToParentLevelAsync(ResetProductDashboardTabListToParentLevelCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateProductDashboardTabAsync(UpdateProductDashboardTabCommand command);
}
