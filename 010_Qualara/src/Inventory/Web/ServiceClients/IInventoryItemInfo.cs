/*
 * Carries settable display data for an item: name, color, a Media image reference and a decimal
 * sales price.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Media.Web.ServiceClients;

	public interface IInventoryItemInfo
	{
		Qualara.Core.Contract.Api.Color.Color Color { get; set; }
		string DisplayName { get; set; }
		MediaItemReference PrimaryImage { get; set; }
		decimal SalesPrice { get; set; }
	}
}
