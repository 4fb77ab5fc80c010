/*
 * Product dashboard sources numbered 1 to 5, with Global first.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum ProductDashboardSourceKind
	{
		Global = 1,
		ProductCategory,
		BestSellers,
		Custom,
		Folders
	}
}
