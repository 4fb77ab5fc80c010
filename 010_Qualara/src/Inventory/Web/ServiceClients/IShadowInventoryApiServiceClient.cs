/*
 * Declares the blocking shadow inventory client. Tenants are created, deleted and listed through
 * command and request objects, and a shadow product is imported through
 * ImportShadowProductCommand.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IShadowInventoryApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateShadowInventoryTenant(CreateShadowInventoryTenantCommand command);

    /// <summary>
    /// Deletion returns the payload-free Unit, so nothing but the Response wrapper comes back.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> DeleteShadowInventoryTenant(DeleteShadowInventoryTenantCommand command);

    [MustUseReturnValue]
    Response<IList<ShadowInventoryTenant>> GetShadowInventoryTenants(GetShadowInventoryTenantsRequest request);

    [MustUseReturnValue]
    Response<ImportShadowProductResult> ImportShadowProduct(ImportShadowProductCommand command);
}
