/*
 * Defines a batch command that updates one product attribute by EntityId and returns Unit. Its
 * updates are typed on ProductAttributeUpdateModel rather than on ProductAttribute itself, and the
 * list starts empty.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class UpdateProductAttributeCommand : ICommandWithResult<Unit>
	{
		public required int EntityId { get; set; }

		public List<IModelUpdateContract<ProductAttributeUpdateModel>> ModelUpdates { get; set; }

		public UpdateProductAttributeCommand()
		{
			ModelUpdates = new List<IModelUpdateContract<ProductAttributeUpdateModel>>();
		}
	}
}
