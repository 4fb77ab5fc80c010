/*
 * Carries a product's search engine title, description and keywords beside its id, and the
 * debugger shows only the id.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients;

[DebuggerDisplay("ProductSeoProperties Id={Id}")]
public class ProductSeoProperties
{
    public string Description { get; set; }

    public int Id { get; set; }

    public string Keywords { get; set; }

    public string Title { get; set; }
}
