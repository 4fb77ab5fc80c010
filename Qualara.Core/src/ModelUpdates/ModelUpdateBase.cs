/*
 * Base for model updates: Validate does nothing unless overridden, and Update changes a model.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.ModelUpdates
{
    public abstract class ModelUpdateBase<TModel> : IModelUpdate<TModel>
    {
        public virtual void Validate()
        {

        }

        public abstract void Update(TModel model);
    }
}
