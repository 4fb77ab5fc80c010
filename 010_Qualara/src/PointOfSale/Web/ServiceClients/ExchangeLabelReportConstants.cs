/*
 * Names for the exchange labels report and its tag, and the name of its printOperationId
 * parameter.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public static class ExchangeLabelReportConstants
{
    public const string ExchangeLabelsPrintOperationIdParameter = "printOperationId";
    public const string ExchangeLabelsReportSystemName = "PointOfSale.ExchangeLabelsReport";
    public const string ExchangeLabelsTagSystemName = "PointOfSale.ExchangeLabelReports.ExchangeLabel";
}
