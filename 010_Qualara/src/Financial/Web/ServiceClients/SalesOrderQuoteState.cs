/*
 * Lists quote states, with OtherRevisionAccepted = 4 kept apart from Accepted = 2.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum SalesOrderQuoteState
{
    Draft = 1,
    Accepted = 2,
    Discarded = 3,
    OtherRevisionAccepted = 4,
}
