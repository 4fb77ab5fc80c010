/*
 * Report parameter name for an account id, written as accountId.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public static class ReportParameters
{
    public const string AccountId = "accountId";
}
