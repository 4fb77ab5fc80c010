/*
 * Declares four blocking calls on a sale screen button layout: create, a lookup by organizational
 * unit, a reset to parent and an update. Changes take commands and the lookup takes a request, and
 * each result comes back wrapped in Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Blocking SaleScreenButtonLayout calls; written from the operations of SaleScreenButtonLayoutApiServiceClient, which ModuleInit registers under this name.
/// </summary>
public interface ISaleScreenButtonLayoutApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateSaleScreenButtonLayout(CreateSaleScreenButtonLayoutCommand command);

    [MustUseReturnValue]
    Response<GetResult<SaleScreenButtonLayout>> GetSaleScreenButtonLayoutByOrganizationalUnit(GetSaleScreenButtonLayoutByOrganizationalUnitRequest request);

    /// <summary>
    /// This call and the update below return Unit, so no value comes back inside their Response.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> ResetSaleScreenButtonLayoutToParent(ResetSaleScreenButtonLayoutToParentCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateSaleScreenButtonLayout(UpdateSaleScreenButtonLayoutCommand command);
}
