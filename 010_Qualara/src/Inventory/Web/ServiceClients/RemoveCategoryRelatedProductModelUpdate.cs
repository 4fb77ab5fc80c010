/*
 * An update targeting ProductCategory that names one related product id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveCategoryRelatedProductModelUpdate : IModelUpdateContract<ProductCategory>
	{
		// Prop update
		public required int RelatedProductId { get; init; }
	}
}
