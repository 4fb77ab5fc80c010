/*
 * Places where a financial field is used, numbered 1 to 5.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum FinancialEavFieldUsageKind
    {
        SalesOrderType = 1,
        SurveyType,
        SalesOrder,
        SalesOrderQuote,
        Survey
    }
}
