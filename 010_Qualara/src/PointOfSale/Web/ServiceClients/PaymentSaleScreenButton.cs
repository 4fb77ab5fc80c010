/*
 * Describes a sale screen button that takes a payment. It holds the button's grid cell and spans
 * within a layout, its caption and colors, the payment option's system name, and whether the sale
 * completes automatically.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("PaymentSaleScreenButton Id={Id}")]
public class PaymentSaleScreenButton
{
    public int Id { get; set; }

    public SaleScreenButtonCommandKind Command { get; set; }

    public SaleScreenButtonLayout Layout { get; set; }

    public int LayoutId { get; set; }

    public int Row { get; set; }
    public int Column { get; set; }
    public string? Caption { get; set; }

    public int RowSpan { get; set; }
    public int ColumnSpan { get; set; }

    /// <summary>
    /// Both colors are nullable integers, so null stores no color.
    /// </summary>
    public int? BackgroundColor { get; set; }
    public int? TextColor { get; set; }

    public bool IsDirect { get; set; }

    public string PaymentOptionSystemName { get; set; } = null!;

    public bool AutomaticallyCompleteSale { get; set; }
    
    public bool ShowSaleCompletedScreen { get; set; }
}
