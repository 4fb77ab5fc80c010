/*
 * An update targeting ProductVariantUpdateModel that names one barcode id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveProductVariantBarCodeModelUpdate : IModelUpdateContract<ProductVariantUpdateModel>
	{
		// Prop update
		public required int BarCodeId { get; init; }
	}
}
