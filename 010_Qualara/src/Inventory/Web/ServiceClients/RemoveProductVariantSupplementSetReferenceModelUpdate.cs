/*
 * An update targeting ProductVariantUpdateModel that names one supplement set reference id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveProductVariantSupplementSetReferenceModelUpdate : IModelUpdateContract<ProductVariantUpdateModel>
	{
		// Prop update
		public required int ReferenceId { get; init; }
	}
}
