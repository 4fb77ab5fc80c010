/*
 * Holds the single external URL that a UI widget points to.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
    // Allows external URLs.
    public class ExternalUrlUiWidgetData
    {
        public string ExternalUrl { get; set; }
    }
}
