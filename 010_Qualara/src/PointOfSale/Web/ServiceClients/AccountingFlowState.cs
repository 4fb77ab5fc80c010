/*
 * Accounting flow states Submitted, Succeeded and Failed, valued 1 to 3.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum AccountingFlowState
{
    Submitted = 1,
    Succeeded = 2,
    Failed = 3,
}
