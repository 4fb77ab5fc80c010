/*
 * Outcome of fetching the Billwerk account, Success or Error, numbered from 1.
 */
namespace Qualara.Payments.Web.ServiceClients;

public enum GetBillwerkAccountResultKind
{
    Success = 1,
    Error = 2,
}
