/*
 * Links a record, by its own id, to one product category id.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("ProductCategoryLink Id={Id}")]
public class ProductCategoryLink
{
    public int Id { get; set; }
    public int ProductCategoryId { get; set; }
}
