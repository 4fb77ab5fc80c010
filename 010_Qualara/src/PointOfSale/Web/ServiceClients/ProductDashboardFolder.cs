/*
 * A folder on a product dashboard tab. It holds display settings such as caption, colors, image
 * and order, nullable overrides for layout kind, icon size and availability filters, and lists of
 * linked products, product categories and search tags.
 */
using Qualara.Core.Contract.Api;
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("ProductDashboardFolder Id={Id}")]
public class ProductDashboardFolder
{
    public BoolFilterOptions? AvailabilityOverride { get; set; }

    public int BackgroundColor { get; set; }

    public string? Caption { get; set; }

    public Guid GlobalId { get; set; }

    public int Id { get; set; }

    public int? ImageMediaItemId { get; set; }

    public ProductLayoutKind? LayoutKindOverride { get; set; }

    public int Order { get; set; }

    public BoolFilterOptions? PhasedOutAvailabilityOverride { get; set; }

    /// <summary>
    /// ProductDashboardTab and ProductDashboardTabId both point to the owning tab, which in turn
    /// lists its folders in Folders.
    /// </summary>
    public ProductDashboardTab ProductDashboardTab { get; set; }

    public int ProductDashboardTabId { get; set; }

    public ProductIconSize? ProductIconSizeOverride { get; set; }

    public List<ProductDashboardFolderProduct> Products { get; set; }

    public List<ProductDashboardFolderProductCategory> ProductsCategories { get; set; }

    public List<ProductDashboardFolderSearchTag> SearchTags { get; set; }

    public int TextColor { get; set; }

    public ProductDashboardFolder()
    {
        Products = new List<ProductDashboardFolderProduct>();
        ProductsCategories = new List<ProductDashboardFolderProductCategory>();
        SearchTags = new List<ProductDashboardFolderSearchTag>();
    }
}
