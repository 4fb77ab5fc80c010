/*
 * Synchronous counterpart of the async model update: Validate takes no model, Update applies the
 * change to one, and the interface is contravariant in the model type.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.ModelUpdates
{
    [PublicModel(GenerateAsType = "IModelUpdateContract`1")]
    public interface IModelUpdate<in TModel> : IModelUpdateContract<TModel>, IModelUpdate, IPolymorphicModel
    {
        void Validate();

        void Update(TModel model);
    }
}
