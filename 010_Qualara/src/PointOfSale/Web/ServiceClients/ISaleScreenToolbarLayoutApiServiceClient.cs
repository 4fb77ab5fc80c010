/*
 * Declares five blocking toolbar layout calls: create, two lookups by organizational unit, a reset
 * to parent and an update. Changes take commands and lookups take requests, and each method is
 * marked MustUseReturnValue.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Blocking SaleScreenToolbarLayout calls; written from the operations of SaleScreenToolbarLayoutApiServiceClient, which ModuleInit registers under this name.
/// </summary>
public interface ISaleScreenToolbarLayoutApiServiceClient
{
    /// <summary>
    /// Create returns a CreateResult, while reset and update return only Unit, so no value comes
    /// back inside their Response.
    /// </summary>
    [MustUseReturnValue]
    Response<CreateResult> CreateSaleScreenToolbarLayout(CreateSaleScreenToolbarLayoutCommand command);

    [MustUseReturnValue]
    Response<GetResult<SaleScreenToolbarLayout>> GetSaleScreenToolbarLayoutByOrganizationalUnit(GetSaleScreenToolbarLayoutByOrganizationalUnitRequest request);

    [MustUseReturnValue]
    Response<GetResult<SaleScreenToolbarLayoutsModel>> GetSaleScreenToolbarsByOrganizationalUnit(GetSaleScreenToolbarsByOrganizationalUnitRequest request);

    [MustUseReturnValue]
    Response<Unit> ResetSaleScreenToolbarLayoutToParent(ResetSaleScreenToolbarLayoutToParentCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateSaleScreenToolbarLayout(UpdateSaleScreenToolbarLayoutCommand command);
}
