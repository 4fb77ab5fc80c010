/*
 * Short reference to a variant, holding its id, its product id, an identifier and a display value,
 * and the debugger shows Id.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients;

[DebuggerDisplay("ProductVariantDescriptor Id={Id}")]
public class ProductVariantDescriptor
{
    public string DisplayValue { get; set; }

    public int Id { get; set; }

    public string Identifier { get; set; }

    public int ProductId { get; set; }
}
