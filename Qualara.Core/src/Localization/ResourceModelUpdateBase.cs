/*
 * Upserts one culture's resource on a localizable entity. An existing resource whose CultureName
 * matches is passed to UpdateResource; otherwise CreateResource receives the entity. Subclasses
 * supply both steps.
 */
using System.Linq;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;
using Qualara.Core.ModelUpdates;
using Qualara.Core.Validation.Guards;
using Qualara.Core.Validation.Guards.Validators;

namespace Qualara.Core.Localization
{
    public abstract class ResourceModelUpdateBase<TEntity, TResource> : IModelUpdate<TEntity>, IAsyncModelUpdate<TEntity>
        where TEntity : LocalizableBase<TResource>
        where TResource : ResourceBase<TResource>
    {
        public required string CultureName { get; set; }

        public void Update(TEntity model)
        {
            // When Resources is null, CreateResource is still called and receives an entity whose
            // collection is null.
            if (model.Resources is not null)
            {
                // Uses exact, case-sensitive string equality. Two resources with the same culture
                // make SingleOrDefault throw.
                var resource = model.Resources.SingleOrDefault(x => x.CultureName == CultureName);
                if (resource != null)
                {
                    UpdateResource(resource);
                    return;
                }
            }

            CreateResource(model);
        }

        /// <summary>
        /// Runs the synchronous update and returns a task that is already complete.
        /// </summary>
        public Task UpdateAsync(TEntity model)
        {
            Update(model);
            return Task.CompletedTask;
        }

        public virtual void Validate() => Verify.Ensure(this, it => it.CultureName).IsNotEmptyOrWhiteSpace();

        protected abstract void UpdateResource(TResource model);

        protected abstract void CreateResource(TEntity model);
    }
}
