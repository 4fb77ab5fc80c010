/*
 * Defines the blocking contract for product dashboard tabs, covering create, read, update, delete,
 * reordering and inheritance-level operations, with every method marked MustUseReturnValue and
 * returning its payload inside a Response. IProductDashboardTabApiServiceAsyncClient extends this
 * interface and adds a task-returning twin for each member, so a new method here needs its async
 * counterpart there as well.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IProductDashboardTabApiServiceClient
{
    [MustUseReturnValue]
    Response<Unit> AddProductDashboardTabToInheritanceLevelsBelow(AddProductDashboardTabToInheritanceLevelsBelowCommand command);

    [MustUseReturnValue]
    Response<Unit> ChangeProductDashboardTabOrder(ChangeProductDashboardTabOrderCommand command);

    [MustUseReturnValue]
    Response<int> CreateProductDashboardTab(CreateProductDashboardTabCommand command);

    [MustUseReturnValue]
    Response<Unit> DeleteProductDashboardTab(DeleteProductDashboardTabCommand command);

    [MustUseReturnValue]
    Response<GetResult<ProductDashboardTab>> GetProductDashboardTab(GetProductDashboardTabRequest request);

    /// <summary>
    /// Looks a tab up by system name and returns the same GetResult&lt;ProductDashboardTab&gt;
    /// shape as GetProductDashboardTab.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<ProductDashboardTab>> GetProductDashboardTabBySystemName(GetProductDashboardTabBySystemNameRequest request);

    /// <summary>
    /// Returns tabs wrapped in a ListInheritanceRecordModel inside a GetResult, the same shape the
    /// number series client uses for its entity listing.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<ListInheritanceRecordModel<ProductDashboardTab>>> GetProductDashboardTabsByOrganizationUnit(GetProductDashboardTabsByOrganizationUnitRequest request);

    [MustUseReturnValue]
    Response<IList<ProductDashboardTabProductReference>> GetProductReferences(GetProductReferencesRequest request);

    [MustUseReturnValue]
    Response<List<string>> GetUsedProductShortcuts(GetUsedProductShortcutsRequest request);

    [MustUseReturnValue]
    Response<bool> IsProductDashboardTabSystemNameUnique(IsProductDashboardTabSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Response<Unit> ResetProductDashboardTabListToParentLevel(ResetProductDashboardTabListToParentLevelCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateProductDashboardTab(UpdateProductDashboardTabCommand command);
}
