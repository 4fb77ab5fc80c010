/*
 * Declares the client contracts for Worldline integrations: create, read one, list, update and
 * delete, plus two reads that return keys instead of the integration record. As in the other
 * service clients, each result is wrapped in a Response, and the async interface inherits every
 * sync operation.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// The operations of WorldlineIntegrationApiServiceClient (route "worldlineIntegration"), which implements this contract.
/// </summary>
public interface IWorldlineIntegrationApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateWorldlineIntegration(CreateWorldlineIntegrationCommand command);

    /// <summary>
    /// Returns DeleteResultCode, so EntityNotExists and EntityInUse come back as values rather than
    /// a bare Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteWorldlineIntegration(DeleteWorldlineIntegrationCommand command);

    [MustUseReturnValue]
    Response<GetResult<WorldlineIntegration>> GetWorldlineIntegration(GetWorldlineIntegrationRequest request);

    /// <summary>
    /// Returns just a string in a GetResult, whereas GetWorldlineIntegrationSecrets returns both
    /// IntegrationKey and SecretKey together.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<string>> GetWorldlineIntegrationKey(GetWorldlineIntegrationKeyRequest request);

    /// <summary>
    /// The listed WorldlineIntegration entries carry only Id and DisplayName, no keys.
    /// </summary>
    [MustUseReturnValue]
    Response<GetListResult<WorldlineIntegration>> GetWorldlineIntegrations(GetWorldlineIntegrationsRequest request);

    /// <summary>
    /// SecretKey is an Optional, so a null Optional there means no secret was sent, which is
    /// distinct from one sent holding null.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<WorldlineIntegrationSecrets>> GetWorldlineIntegrationSecrets(GetWorldlineIntegrationSecretsRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateWorldlineIntegration(UpdateWorldlineIntegrationCommand command);
}

public interface IWorldlineIntegrationApiServiceAsyncClient : IWorldlineIntegrationApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateWorldlineIntegrationAsync(CreateWorldlineIntegrationCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteWorldlineIntegrationAsync(DeleteWorldlineIntegrationCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<WorldlineIntegration>>> GetWorldlineIntegrationAsync(GetWorldlineIntegrationRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<string>>> GetWorldlineIntegrationKeyAsync(GetWorldlineIntegrationKeyRequest request);

    [MustUseReturnValue]
    Task<Response<GetListResult<WorldlineIntegration>>> GetWorldlineIntegrationsAsync(GetWorldlineIntegrationsRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<WorldlineIntegrationSecrets>>> GetWorldlineIntegrationSecretsAsync(GetWorldlineIntegrationSecretsRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateWorldlineIntegrationAsync(UpdateWorldlineIntegrationCommand command);
}
