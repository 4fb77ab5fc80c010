/*
 * Join record that assigns a product to a product location, holding each side both as an object
 * and as an id.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients;

[DebuggerDisplay("ProductToProductLocation Id={Id}")]
public class ProductToProductLocation
{
    public int Id { get; set; }

    public Product Product { get; set; }

    public int ProductId { get; set; }

    public ProductLocation ProductLocation { get; set; }

    public int ProductLocationId { get; set; }
}
