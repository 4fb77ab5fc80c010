/*
 * Pairs a localizable entity with its id and resource list for editing. Entity and EntityResources
 * stay null until CreateLocalizedEntity is called.
 */
using System.Collections.Generic;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Core.Localization
{
    public class LocalizableEditModel<TEntity, TResource>
        where TEntity : LocalizableBase<TResource>, IDomainEntity, new()
        where TResource : ResourceBase<TResource>, new()
    {
        public int Id { get; set; }

        public List<TResource> EntityResources { get; private set; }

        public void CreateLocalizedEntity(TEntity entity)
        {
            Entity = entity;
            // Holds the same list object as the entity, so changes through either are seen by
            // both. Id is not set here.
            EntityResources = entity.Resources;
        }

        public TEntity Entity { get; private set; }
    }
}
