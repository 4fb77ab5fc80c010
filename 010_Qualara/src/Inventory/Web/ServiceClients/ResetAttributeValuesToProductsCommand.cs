/*
 * A command answered with Unit whose only required, init-only input is a product id.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Batching;
using Unit = Qualara.Core.Contract.Api.Response.Result.Unit;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class ResetAttributeValuesToProductsCommand : ICommandWithResult<Unit>
	{
		public required int ProductId { get; init; }
	}
}
