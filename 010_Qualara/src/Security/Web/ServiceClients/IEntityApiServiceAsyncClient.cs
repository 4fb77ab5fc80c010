using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// API client for entity.
/// </summary>
public interface IEntityApiServiceAsyncClient : IEntityApiServiceClient
{
    /// <inheritdoc cref="IEntityApiServiceClient.CheckEntitiesExists"/>
    [MustUseReturnValue]
    Task<Response<IList<KeyValuePair<EntityReference, bool>>>> CheckEntitiesExistsAsync(
        CheckEntitiesExistsRequest request);

    /// <inheritdoc cref="IEntityApiServiceClient.CreateEntity"/>
    [MustUseReturnValue]
    Task<Response<Unit>> CreateEntityAsync(CreateEntityCommand command);

    /// <inheritdoc cref="IEntityApiServiceClient.DeleteEntity"/>
    [MustUseReturnValue]
    Task<Response<Unit>> DeleteEntityAsync(DeleteEntityCommand command);

    /// <inheritdoc cref="IEntityApiServiceClient.GetChildEntities"/>
    [MustUseReturnValue]
    Task<Response<IList<Entity>>> GetChildEntitiesAsync(GetChildEntitiesRequest request);

    /// <inheritdoc cref="IEntityApiServiceClient.GetChildEntitiesMultiple"/>
    [MustUseReturnValue]
    Task<Response<IList<KeyValuePair<EntityReference, IList<Entity>>>>> GetChildEntitiesMultipleAsync(
        GetChildEntitiesMultipleRequest request);

    /// <inheritdoc cref="IEntityApiServiceClient.GetChildEntityInfos"/>
    [MustUseReturnValue]
    Task<Response<IList<EntityInfo>>> GetChildEntityInfosAsync(GetChildEntityInfosRequest request);

    /// <inheritdoc cref="IEntityApiServiceClient.GetEntity"/>
    [MustUseReturnValue]
    Task<Response<Entity>> GetEntityAsync(GetEntityRequest request);

    /// <inheritdoc cref="IEntityApiServiceClient.UpdateEntity"/>
    [MustUseReturnValue]
    Task<Response<Unit>> UpdateEntityAsync(UpdateEntityCommand command);
}
