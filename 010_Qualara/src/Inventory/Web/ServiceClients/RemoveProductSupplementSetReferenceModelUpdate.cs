/*
 * An update targeting ProductUpdateModel that names one supplement set reference id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveProductSupplementSetReferenceModelUpdate : IModelUpdateContract<ProductUpdateModel>
	{
		// Prop update
		public required int ReferenceId { get; init; }
	}
}
