/*
 * Defines a batch command that updates one product instance by EntityId through model updates and
 * can also change its product. It returns UpdateProductInstanceResult and implements
 * IMayDependOnInputCommand<ProductUpdateResult>, whose type argument matches
 * UpdateProductCommand's result.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class UpdateProductInstanceCommand : ICommandWithResult<UpdateProductInstanceResult>, IMayDependOnInputCommand<ProductUpdateResult>
	{
		public Optional<ChangeProductInstanceProductModel> ChangeProductModel { get; set; }

		public required int EntityId { get; set; }

		public List<IModelUpdateContract<ProductInstanceModel>> ModelUpdates { get; set; }

		public UpdateProductInstanceCommand()
		{
			ModelUpdates = new List<IModelUpdateContract<ProductInstanceModel>>();
		}
	}
}
