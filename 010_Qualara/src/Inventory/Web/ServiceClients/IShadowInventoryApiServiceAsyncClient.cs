/*
 * Adds awaitable tenant create, delete and list calls and a shadow product import to
 * IShadowInventoryApiServiceClient, each a Task around the Response its blocking twin returns.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IShadowInventoryApiServiceAsyncClient : IShadowInventoryApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateShadowInventoryTenantAsync(CreateShadowInventoryTenantCommand command);

    /// <summary>
    /// Unit is named here by its full Response.Result namespace, while the blocking twin writes it
    /// unqualified.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Qualara.Core.Contract.Api.Response.Result.Unit>> DeleteShadowInventoryTenantAsync(DeleteShadowInventoryTenantCommand command);

    [MustUseReturnValue]
    Task<Response<IList<ShadowInventoryTenant>>> GetShadowInventoryTenantsAsync(GetShadowInventoryTenantsRequest request);

    [MustUseReturnValue]
    Task<Response<ImportShadowProductResult>> ImportShadowProductAsync(ImportShadowProductCommand command);
}
