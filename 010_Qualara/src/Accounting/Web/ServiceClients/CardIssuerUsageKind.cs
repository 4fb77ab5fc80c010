/*
 * The only way a card issuer can be in use, with value 1.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum CardIssuerUsageKind
    {
        UseInFinancialAccount = 1
    }
}
