/*
 * Links one search tag id to a product dashboard tab's SearchTags list.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("ProductDashboardTabSearchTagReference Id={Id}")]
public class ProductDashboardTabSearchTagReference
{
    public int Id { get; set; }
    public int SearchTagId { get; set; }
}
