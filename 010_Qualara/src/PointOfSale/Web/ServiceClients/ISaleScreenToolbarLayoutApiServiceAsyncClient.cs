/*
 * Gives each of the five blocking toolbar layout calls a Task-returning twin that takes the same
 * command or request and carries the same Response-wrapped result. Because the interface inherits
 * the blocking one, anything that implements it must supply both the blocking and the Task-based
 * forms of every call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Task-based SaleScreenToolbarLayout calls, extending the blocking client; written from the operations of SaleScreenToolbarLayoutApiServiceClient.
/// </summary>
public interface ISaleScreenToolbarLayoutApiServiceAsyncClient : ISaleScreenToolbarLayoutApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateSaleScreenToolbarLayoutAsync(CreateSaleScreenToolbarLayoutCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<SaleScreenToolbarLayout>>> GetSaleScreenToolbarLayoutByOrganizationalUnitAsync(GetSaleScreenToolbarLayoutByOrganizationalUnitRequest request);

    /// <summary>
    /// Unlike the single-layout lookup above, this one resolves to a SaleScreenToolbarLayoutsModel
    /// rather than one SaleScreenToolbarLayout.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetResult<SaleScreenToolbarLayoutsModel>>> GetSaleScreenToolbarsByOrganizationalUnitAsync(GetSaleScreenToolbarsByOrganizationalUnitRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> ResetSaleScreenToolbarLayoutToParentAsync(ResetSaleScreenToolbarLayoutToParentCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateSaleScreenToolbarLayoutAsync(UpdateSaleScreenToolbarLayoutCommand command);
}
