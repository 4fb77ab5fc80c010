/*
 * Display form of a supplement set, holding its name, its position and its supplement models,
 * which start empty.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ProductSupplementSetModel
{
    public string DisplayName { get; set; }

    public int Order { get; set; }

    public IList<ProductSupplementModel> Supplements { get; set; } = new List<ProductSupplementModel>();
}
