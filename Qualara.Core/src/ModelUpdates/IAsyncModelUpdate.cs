/*
 * Async form of a model update. Validate takes no model, so it can only check the update's own
 * data, while UpdateAsync applies the update to a model. The attribute names
 * IModelUpdateContract`1 as its generated public type.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.ModelUpdates
{
    [PublicModel(GenerateAsType = "IModelUpdateContract`1")]
    public interface IAsyncModelUpdate<in TModel> : IModelUpdateContract<TModel>, IModelUpdate, IPolymorphicModel
    {
        void Validate();

        Task UpdateAsync(TModel model);
    }
}
