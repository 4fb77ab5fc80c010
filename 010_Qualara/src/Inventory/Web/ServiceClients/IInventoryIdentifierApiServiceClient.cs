/*
 * Asks whether an inventory identifier is unique; the bool answer arrives wrapped in a Response.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;

	public interface IInventoryIdentifierApiServiceClient
	{
		[MustUseReturnValue]
		Response<bool> IsInventoryIdentifierUnique(IsInventoryIdentifierUniqueRequest request);
	}
}
