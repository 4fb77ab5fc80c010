/*
 * Describes a new-sale button placed on a sale screen layout grid by row, column and spans, with
 * optional background and text colors and an auto-discard flag.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay ("NewSaleScreenButton Id={Id}")]
public class NewSaleScreenButton
{
    public bool AutoDiscard { get; set; }

    public int? BackgroundColor { get; set; }

    public string Caption { get; set; }

    public int Column { get; set; }

    public int ColumnSpan { get; set; }

    public SaleScreenButtonCommandKind Command { get; set; }

    public int Id { get; set; }

    public SaleScreenButtonLayout Layout { get; set; }

    public int LayoutId { get; set; }

    public int Row { get; set; }

    public int RowSpan { get; set; }

    public int? TextColor { get; set; }
}
