/*
 * Defines a batch command that applies a list of model updates to one product category, chosen by
 * EntityId, and returns Unit. The list starts empty for callers to fill.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class UpdateProductCategoryCommand : ICommandWithResult<Unit>
	{
		public required int EntityId { get; set; }

		public List<IModelUpdateContract<ProductCategory>> ModelUpdates { get; set; }

		public UpdateProductCategoryCommand()
		{
			ModelUpdates = new List<IModelUpdateContract<ProductCategory>>();
		}
	}
}
