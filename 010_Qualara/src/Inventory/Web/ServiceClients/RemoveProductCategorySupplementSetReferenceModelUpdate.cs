/*
 * An update targeting ProductCategory that names one supplement set reference id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveProductCategorySupplementSetReferenceModelUpdate : IModelUpdateContract<ProductCategory>
	{
		// Prop update
		public required int ReferenceId { get; init; }
	}
}
