/*
 * Email queueing outcomes: Success 1, NoRecipientsFound 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum QueueEmailForAccountingActorsResultKind
{
    Success = 1,
    NoRecipientsFound,
}
