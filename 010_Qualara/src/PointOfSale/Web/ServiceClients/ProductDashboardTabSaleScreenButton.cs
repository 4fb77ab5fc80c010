/*
 * A sale screen button tied to a product dashboard tab. It holds its grid cell and spans within a
 * layout, its caption, nullable colors and command kind.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("ProductDashboardTabSaleScreenButton Id={Id}")]
public class ProductDashboardTabSaleScreenButton
{
    public int? BackgroundColor { get; set; }

    public string? Caption { get; set; }

    public int Column { get; set; }

    public int ColumnSpan { get; set; }

    public SaleScreenButtonCommandKind Command { get; set; }
   
    public int Id { get; set; }

    public SaleScreenButtonLayout Layout { get; set; }

    public int LayoutId { get; set; }

    /// <summary>
    /// Refers to the tab by its SystemName, which ProductDashboardTab also declares non-null.
    /// </summary>
    public string ProductDashboardTabSystemName { get; set; } = null!;

    public int Row { get; set; }

    public int RowSpan { get; set; }

    public int? TextColor { get; set; }
}
