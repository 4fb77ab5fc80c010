/*
 * Describes a sale screen button carrying a line discount type, placed on a layout grid by row,
 * column and spans, with optional background and text colors.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Shows the Id in the debugger's variable views.
/// </summary>
[DebuggerDisplay ("LineDiscountSaleScreenButton Id={Id}")]
public class LineDiscountSaleScreenButton
{
    public int? BackgroundColor { get; set; }

    public string Caption { get; set; }

    public int Column { get; set; }

    public int ColumnSpan { get; set; }

    public SaleScreenButtonCommandKind Command { get; set; }

    public int Id { get; set; }

    public SaleScreenButtonLayout Layout { get; set; }

    public int LayoutId { get; set; }

    public LineDiscountType LineDiscountType { get; set; }

    public int Row { get; set; }

    public int RowSpan { get; set; }

    public int? TextColor { get; set; }
}
