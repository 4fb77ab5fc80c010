/*
 * Outcomes of generating a sales order payment link, numbered from 1, so the default value 0
 * matches no member.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum GenerateSalesOrderPaymentLinkResultKind
{
    Success = 1,
    PaymentAlreadyCompleted = 2,
    ActorMissingCommunicationInfo = 3,
    SaleOrderInvalidState = 4
}
