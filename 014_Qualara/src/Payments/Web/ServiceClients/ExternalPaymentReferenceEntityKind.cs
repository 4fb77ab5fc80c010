/*
 * Entity kinds for an external payment reference; only PosSale, with value 1, is defined.
 */
namespace Qualara.Payments.Web.ServiceClients;

public enum ExternalPaymentReferenceEntityKind
{
    PosSale = 1,
}
