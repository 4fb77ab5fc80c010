/*
 * Describes a command that carries a list of model updates and applies its changes to a given
 * model through UpdateModel.
 */
using System.Collections.Generic;
using Qualara.Core.ModelUpdates;

namespace Qualara.Core.Contract.Commands.ModelUpdates
{
	public interface IModelUpdateCommand<TModel>
	{
		IList<IModelUpdate<TModel>> ModelUpdates { get; }

		void UpdateModel(TModel model);
	}
}
