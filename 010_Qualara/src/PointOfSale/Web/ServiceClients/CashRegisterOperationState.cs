/*
 * Cash register operation state: Requested or Completed.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CashRegisterOperationState
{
    Requested = 1,
    Completed = 2,
}
