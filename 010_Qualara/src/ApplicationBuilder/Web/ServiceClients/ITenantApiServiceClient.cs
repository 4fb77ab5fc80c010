/*
 * Declares the tenant API client contracts, a synchronous interface and an async one deriving from
 * it, covering creation, update, marking as deleted, domain and feature lookups, listing and
 * redeployment requests. Every method takes one command or request and returns a Response, and
 * MustUseReturnValue marks each one so discarded results are flagged.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;




using GetTenantByDomainNameResult = Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.ApplicationBuilder.Web.ServiceClients.Tenant>;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public interface ITenantApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateTenant(CreateTenantCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateTenant(UpdateTenantCommand command);

    /// <summary>
    /// Unlike the other commands here, which return Unit or CreateResult, this one returns a
    /// read-only list of TenantDeletionRequirementKind values in the Response.
    /// </summary>
    [MustUseReturnValue]
    Response<IReadOnlyList<TenantDeletionRequirementKind>> MarkTenantAsDeleted(MarkTenantAsDeletedCommand command);

    [MustUseReturnValue]
    Response<bool> TenantDomainNameExists(TenantDomainNameExistsRequest request);

    [MustUseReturnValue]
    Response<GetResult<Tenant>> GetTenantByDomainName(GetTenantByDomainNameRequest request);

    [MustUseReturnValue]
    Response<bool> IsFeatureSelectedForTenant(IsFeatureSelectedForTenantRequest request);

    [MustUseReturnValue]
    Response<List<Tenant>> GetTenants(GetTenantsRequest request);

    [MustUseReturnValue]
    Response<Unit> RequestRedeployment(RequestRedeploymentCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateTenantDeletionRequirement(UpdateTenantDeletionRequirementCommand command);
}

/// <summary>
/// Extends the synchronous interface, so an implementer provides both forms; each async member
/// wraps the same Response payload as its synchronous twin in Task.
/// </summary>
public interface ITenantApiServiceAsyncClient : ITenantApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateTenantAsync(CreateTenantCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateTenantAsync(UpdateTenantCommand command);

    [MustUseReturnValue]
    Task<Response<IReadOnlyList<TenantDeletionRequirementKind>>> MarkTenantAsDeletedAsync(MarkTenantAsDeletedCommand command);

    [MustUseReturnValue]
    Task<Response<bool>> TenantDomainNameExistsAsync(TenantDomainNameExistsRequest request);

    /// <summary>
    /// GetTenantByDomainNameResult is the file's alias for GetResult&lt;Tenant&gt;, so both forms
    /// of this lookup return the same closed type.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetTenantByDomainNameResult>> GetTenantByDomainNameAsync(GetTenantByDomainNameRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsFeatureSelectedForTenantAsync(IsFeatureSelectedForTenantRequest request);

    [MustUseReturnValue]
    Task<Response<List<Tenant>>> GetTenantsAsync(GetTenantsRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> RequestRedeploymentAsync(RequestRedeploymentCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateTenantDeletionRequirementAsync(UpdateTenantDeletionRequirementCommand command);
}
