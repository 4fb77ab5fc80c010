/*
 * Groups a catalog entity with its resources and one edit model per catalog value. Both lists
 * start empty, but Entity stays null until it is set.
 */
namespace Qualara.Catalogs.Web.ServiceClients
{
	public class SimpleCatalogResourceEditModel
	{
		public List<SimpleCatalogValueResourceEditModel> CatalogValueEditModels {get; set;}
		public SimpleCatalog Entity {get; set;}
		public List<CatalogResource> EntityResources {get; set;}
		public int Id {get; set;}

		public SimpleCatalogResourceEditModel()
		{
			CatalogValueEditModels = new List<SimpleCatalogValueResourceEditModel>();
			EntityResources = new List<CatalogResource>();
		}
	}

}
