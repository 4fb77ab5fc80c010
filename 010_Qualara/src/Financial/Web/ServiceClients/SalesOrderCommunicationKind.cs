/*
 * Lists communication channels; None is 1 here, not 0, so the default 0 is unnamed.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum SalesOrderCommunicationKind
{
    None = 1,
    Sms = 2,
    Email = 3,
}
