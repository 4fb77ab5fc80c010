/*
 * Reports the outcome of queuing the email as a single kind.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class QueueEmailForAccountingActorsResult
    {
        public QueueEmailForAccountingActorsResultKind Kind { get; set; }
    }
}
