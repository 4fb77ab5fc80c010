/*
 * Describes a park-sale button placed on a sale screen layout grid by row, column and spans, with
 * optional background and text colors and a park position.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay ("ParkSaleScreenButton Id={Id}")]
public class ParkSaleScreenButton
{
    public int? BackgroundColor { get; set; }

    public string Caption { get; set; }

    public int Column { get; set; }

    public int ColumnSpan { get; set; }

    public SaleScreenButtonCommandKind Command { get; set; }

    public int Id { get; set; }

    public SaleScreenButtonLayout Layout { get; set; }

    public int LayoutId { get; set; }

    public int ParkPosition { get; set; }

    public int Row { get; set; }

    public int RowSpan { get; set; }

    public int? TextColor { get; set; }
}
