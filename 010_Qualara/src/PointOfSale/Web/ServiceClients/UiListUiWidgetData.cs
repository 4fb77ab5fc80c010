/*
 * Settings for a list widget: an optional UI list state id.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class UiListUiWidgetData
    {
        public int? UiListStateId { get; set; }
    }
}
