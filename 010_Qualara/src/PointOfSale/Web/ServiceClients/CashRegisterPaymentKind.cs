/*
 * Cash register payment kind, Regular or Specific, valued 1 and 2.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CashRegisterPaymentKind
{
    Regular = 1,
    Specific = 2,
}
