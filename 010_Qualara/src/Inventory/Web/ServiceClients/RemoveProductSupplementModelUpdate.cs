/*
 * An update targeting ProductSupplementSet that names one supplement id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveProductSupplementModelUpdate : IModelUpdateContract<ProductSupplementSet>
	{
		// Prop update
		public required int SupplementId { get; init; }
	}
}
