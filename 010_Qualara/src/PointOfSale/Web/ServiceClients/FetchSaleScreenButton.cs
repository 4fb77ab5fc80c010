/*
 * Describes one fetched sale screen button: its grid cell and spans, colors, caption, command,
 * fetch position and layout.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// The debugger shows each instance as, for example, FetchSaleScreenButton Id=7 rather than the
/// bare type name.
/// </summary>
[DebuggerDisplay("FetchSaleScreenButton Id={Id}")]
public class FetchSaleScreenButton
{
    public int? BackgroundColor { get; set; }

    public string Caption { get; set; }

    public int Column{ get; set; }

    public int ColumnSpan { get; set; }

    public SaleScreenButtonCommandKind Command { get; set; }

    public int FetchPosition { get; set; }

    public int Id{ get; set; }

    public SaleScreenButtonLayout Layout { get; set; }

    public int LayoutId{ get; set; }

    public int Row{ get; set; }

    public int RowSpan { get; set; }

    public int? TextColor { get; set; }
}
