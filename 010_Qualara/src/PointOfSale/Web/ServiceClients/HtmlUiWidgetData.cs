using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Represents the data of a HTML UI widget, containing the HTML content to be displayed.
/// </summary>
[DebuggerDisplay("HtmlUiWidgetData Id={Id}")]
public class HtmlUiWidgetData
{
    /// <summary>
    /// Both references start as default!, so they stay null until set despite being non-nullable.
    /// </summary>
    public string HtmlContent { get; set; } = default!;
    /// <summary>
    /// Keys of the widget data and of the UiWidget it belongs to.
    /// </summary>
    public int Id { get; set; }
    public UiWidget UiWidget { get; set; } = default!;
    public int UiWidgetId { get; set; }
}
