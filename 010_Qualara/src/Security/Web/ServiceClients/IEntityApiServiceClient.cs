using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// API client for entity.
/// </summary>
public interface IEntityApiServiceClient
{
    /// <summary>
    /// Checks the entities exists.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<KeyValuePair<EntityReference, bool>>> CheckEntitiesExists(CheckEntitiesExistsRequest request);

    /// <summary>
    /// Creates the entity.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> CreateEntity(CreateEntityCommand command);

    /// <summary>
    /// Deletes the entity.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> DeleteEntity(DeleteEntityCommand command);

    /// <summary>
    /// Gets the child entities.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<Entity>> GetChildEntities(GetChildEntitiesRequest request);

    /// <summary>
    /// Gets the multiple child entities.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<KeyValuePair<EntityReference, IList<Entity>>>> GetChildEntitiesMultiple(
        GetChildEntitiesMultipleRequest request);

    /// <summary>
    /// Gets the child entity information collection.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<EntityInfo>> GetChildEntityInfos(GetChildEntityInfosRequest request);

    /// <summary>
    /// Gets the entity.
    /// </summary>
    [MustUseReturnValue]
    Response<Entity> GetEntity(GetEntityRequest request);

    /// <summary>
    /// Updates the entity.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> UpdateEntity(UpdateEntityCommand command);
}
