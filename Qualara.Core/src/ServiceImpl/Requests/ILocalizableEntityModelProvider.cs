/*
 * Loads localizable entities together with their resources as edit models: one from a singular
 * request, or a list from a metadata request. The constraints tie the entity to its resource type
 * and the model to that entity and resource pair.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Localization;
using Qualara.Core.Contract.Requests;
using Qualara.Core.Localization;
using System.Collections.Generic;

namespace Qualara.Core.ServiceImpl.Requests
{
    public interface ILocalizableEntityModelProvider<TEntity, TResource, TModel>
        where TEntity : LocalizableBase<TResource>, IDomainEntity, new()
        where TResource : ResourceBase<TResource>, new()
        where TModel : LocalizableEditModel<TEntity, TResource>
    {
        TModel GetEntityWithResources(SingularEntityRequestBase request);

        List<TModel> GetEntitiesWithResources(GetMetadataEntitiesRequestBase request);
    }
}
