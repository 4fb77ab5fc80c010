
/*
 * Points at one entity by its int EntityId and its TypeSystemName.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class NotificationEntityReference
    {
        public int EntityId { get; set; }
        public string TypeSystemName { get; set; }
    }
}
