/*
 * Holds only the purchased subscription kind for SaperaMobile.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class SaperaMobileSettings
    {
        public SaperaMobileSubscriptionKind PurchasedSubscription { get; set; }
    }
}
