/*
 * VAT settlement states: Sent 1, Approved 2, Error 3.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum VatSettlementState
{
    Sent = 1,
    Approved,
    Error,
}
