/*
 * Pairs a catalog value with its resource list, which starts empty. Entity stays null until it is
 * assigned.
 */
namespace Qualara.Catalogs.Web.ServiceClients
{
	public class SimpleCatalogValueResourceEditModel
	{
		public SimpleCatalogValue Entity {get; set;}
		public List<CatalogValueResource> EntityResources {get; set;}
		public int Id {get; set;}

		public SimpleCatalogValueResourceEditModel()
		{
			EntityResources = new List<CatalogValueResource>();
		}
	}

}
