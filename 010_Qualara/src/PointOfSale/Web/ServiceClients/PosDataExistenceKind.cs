/*
 * Kinds of existing sale data, numbered 1 to 3.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum PosDataExistenceKind
	{
		ActorSale = 1,
		ProductInstanceSale,
		ProductSale
	}
}
