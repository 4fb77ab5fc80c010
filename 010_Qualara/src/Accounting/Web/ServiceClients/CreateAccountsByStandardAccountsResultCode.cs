/*
 * Outcomes of creating accounts from standard accounts, with two failure cases.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum CreateAccountsByStandardAccountsResultCode
    {
        Success = 1,
        StandardAccountsNotExists,
        AccountsAlreadyExists
    }
}
