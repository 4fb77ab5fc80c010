/*
 * References a product from a dashboard tab by ids, with a global id, a display order and a
 * shortcut string that may be null.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("ProductDashboardTabProductReference Id={Id}")]
public class ProductDashboardTabProductReference
{
    public Guid GlobalId { get; set; }
    public int Id { get; set; }
    public int Order { get; set; }
    public int ProductDashboardTabId { get; set; }
    public int ProductId { get; set; }
    public string? Shortcut { get; set; }
}
