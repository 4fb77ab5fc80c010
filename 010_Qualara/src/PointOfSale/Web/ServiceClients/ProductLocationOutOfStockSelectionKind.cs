/*
 * Out-of-stock location choices numbered 1 to 3.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum ProductLocationOutOfStockSelectionKind
	{
		CurrentOrganizationalUnitDefault = 1,
		Auto,
		AskUser
	}
}
