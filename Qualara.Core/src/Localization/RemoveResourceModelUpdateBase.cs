/*
 * Base update that removes one localized resource, chosen by its Id, from an entity and passes it
 * to a deletion handler.
 */
using System.Linq;
using Qualara.Core.Contract.Api.Localization;
using Qualara.Core.ModelUpdates;
using Qualara.Core.ModelUpdates.Providers;
using Qualara.Core.Validation.Guards;
using Qualara.Core.Validation.Guards.Validators;

namespace Qualara.Core.Localization
{
    public abstract class RemoveResourceModelUpdateBase<TEntity, TResource> : IModelUpdate<TEntity>
        where TEntity : LocalizableBase<TResource>
        where TResource : ResourceBase<TResource>, new()
    {
        private readonly IEntityDeletionHandler<TResource> _deleteResourceProvider;

        protected RemoveResourceModelUpdateBase(IEntityDeletionHandler<TResource> deleteResourceProvider)
        {
            _deleteResourceProvider = deleteResourceProvider;
        }

        public int Id { get; set; }

        public void Update(TEntity model)
        {
            // Single throws when no resource, or more than one, has this Id. In that case nothing
            // is removed or deleted.
            var resource = model.Resources.Single(x => x.Id == Id);
            model.Resources.Remove(resource);

            // Runs only after the resource has left the entity's collection.
            _deleteResourceProvider.Delete(resource);
        }

        /// <summary>
        /// Checks only that Id is a valid entity id, not that the entity holds such a resource.
        /// </summary>
        public void Validate() => Verify.Ensure(this, it => it.Id).IsEntityId();
    }
}
