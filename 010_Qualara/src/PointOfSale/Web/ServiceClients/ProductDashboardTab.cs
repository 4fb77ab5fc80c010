/*
 * A product dashboard tab identified by id and system name. It holds display name, order, source
 * and layout type, search and category filter switches, cash register visibility, and its child
 * folders, category links and search tag references.
 */
using Qualara.Core.Contract.Api;
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("ProductDashboardTab Id={Id} SystemName={SystemName}")]
public class ProductDashboardTab
{
    /// <summary>
    /// BestSellersTopCount and both availability filter options are nullable, so null stores no
    /// value for them.
    /// </summary>
    public int? BestSellersTopCount { get; set; }
    public BoolFilterOptions? AvailableOptions { get; set; }

    public string? DisplayName { get; set; }

    public IList<ProductDashboardFolder> Folders { get; set; }

    public int Id { get; set; }

    public bool IsFilterByProductCategorySupported { get; set; }

    public bool IsSearchSupported { get; set; }

    public bool IsVisibleOnCashRegister { get; set; }

    public ProductLayoutKind LayoutType { get; set; }

    public int Order { get; set; }

    public bool PerformAutomaticSearch { get; set; }

    public BoolFilterOptions? PhasedOutAvailableOptions { get; set; }

    public List<ProductCategoryLink> ProductCategoryLinks { get; set; }

    public ProductIconSize? ProductIconSize { get; set; }

    public List<ProductDashboardTabSearchTagReference> SearchTags { get; set; }

    public ProductDashboardSourceKind SourceType { get; set; }

    public string SystemName { get; set; } = null!;

    public ProductDashboardTab()
    {
        // Folders, category links and search tags start as empty lists, not null.
        Folders = new List<ProductDashboardFolder>();
        ProductCategoryLinks = new List<ProductCategoryLink>();
        SearchTags = new List<ProductDashboardTabSearchTagReference>();
    }
}
