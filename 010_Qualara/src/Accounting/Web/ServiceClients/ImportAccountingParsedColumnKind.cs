/*
 * Parsed column kinds for imports: Amount 1, Description 2, FinancialDate 3.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum ImportAccountingParsedColumnKind
{
    Amount = 1,
    Description = 2,
    FinancialDate = 3,
}
