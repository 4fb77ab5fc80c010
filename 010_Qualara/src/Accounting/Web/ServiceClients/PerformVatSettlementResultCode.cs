/*
 * VAT settlement outcomes: Success 1, Failed 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum PerformVatSettlementResultCode
{
    Success = 1,
    Failed,
}
