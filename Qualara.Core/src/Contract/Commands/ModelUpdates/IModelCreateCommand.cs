/*
 * Extends the update command with CreateModel, which builds a new TModel.
 */
namespace Qualara.Core.Contract.Commands.ModelUpdates
{
	public interface IModelCreateCommand<TModel> : IModelUpdateCommand<TModel>
	{
		TModel CreateModel();
	}
}
