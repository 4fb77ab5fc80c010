/*
 * Awaitable client for the sale screen button layout, covering create, lookup by organizational
 * unit, reset to parent and update. Each member returns a Task of Response and is marked
 * MustUseReturnValue. The interface extends ISaleScreenButtonLayoutApiServiceClient, so
 * implementers supply those members as well.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface ISaleScreenButtonLayoutApiServiceAsyncClient : ISaleScreenButtonLayoutApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateSaleScreenButtonLayoutAsync(CreateSaleScreenButtonLayoutCommand command);

    /// <summary>
    /// The layout is located through the organizational unit carried in the request and comes back
    /// inside a GetResult.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetResult<SaleScreenButtonLayout>>> GetSaleScreenButtonLayoutByOrganizationalUnitAsync(GetSaleScreenButtonLayoutByOrganizationalUnitRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> ResetSaleScreenButtonLayoutToParentAsync(ResetSaleScreenButtonLayoutToParentCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateSaleScreenButtonLayoutAsync(UpdateSaleScreenButtonLayoutCommand command);
}
