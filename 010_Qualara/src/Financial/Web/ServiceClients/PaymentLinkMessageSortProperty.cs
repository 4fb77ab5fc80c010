/*
 * Lists the sort keys for payment link messages, numbered 1 to 4.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PaymentLinkMessageSortProperty
{
    State = 1,
    LinkCommunicationKind = 2,
    CreatedAt = 3,
    UpdatedAt = 4,
}
