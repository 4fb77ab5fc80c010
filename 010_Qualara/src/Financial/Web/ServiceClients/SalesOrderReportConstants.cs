/*
 * Holds report, tag and parameter names for sales orders and quotes.
 */
namespace Qualara.Financial.Web.ServiceClients;

public static class SalesOrderReportConstants
{
    /// <summary>
    /// Parameter names are camelCase, unlike the dotted report and tag system names.
    /// </summary>
    public const string SalesOrderIdParameter = "salesOrderId";
    public const string SalesOrderLightReportSystemName = "Financial.SalesOrderLightReport";
    public const string SalesOrderQuoteIdParameter = "salesOrderQuoteId";
    public const string SalesOrderQuoteLightReportSystemName = "Financial.SalesOrderQuoteLightReport";
    public const string SalesOrderQuoteReportSystemName = "Financial.SalesOrderQuoteReport";
    public const string SalesOrderQuoteTagSystemName = "Financial.SalesOrderQuote";
    public const string SalesOrderReceiptReportSystemName = "Financial.SalesOrderReceiptReport";
    public const string SalesOrderReportSystemName = "Financial.SalesOrderReport";
    public const string SalesOrdersHoursReportSystemName = "Financial.SalesOrdersHoursReport";
    public const string SalesOrderTagSystemName = "Financial.SalesOrder";
    /// <summary>
    /// Uses the Inventory prefix, while the other report and tag names here use the Financial
    /// prefix.
    /// </summary>
    public const string SalesOrderTopSalesSystemName = "Inventory.Sales";
    public const string TasksReportSystemName = "Financial.TasksReport";
}
