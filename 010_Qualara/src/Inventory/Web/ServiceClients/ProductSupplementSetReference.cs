/*
 * Attaches a supplement set to a product at a given position, holding each side both as an object
 * and as an id.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients;

[DebuggerDisplay("ProductSupplementSetReference Id={Id}")]
public class ProductSupplementSetReference
{
    public int Id { get; set; }

    public int Order { get; set; }

    public Product Product { get; set; }

    public int ProductId { get; set; }

    public ProductSupplementSet SupplementSet { get; set; }

    public int SupplementSetId { get; set; }
}
