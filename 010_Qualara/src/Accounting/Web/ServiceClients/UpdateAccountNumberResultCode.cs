/*
 * Account number update outcomes, with Success last at 3 rather than 1.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum UpdateAccountNumberResultCode
{
    NewAccountNumberAlreadyExists = 1,
    AccountNotExists,
    Success,
}
