/*
 * Exchange label constants: a barcode prefix, a report name, and 1 and 200 as the bounds for
 * generation quantity.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public static class ExchangeLabelConstants
{
    public const string BarcodePrefix = "?E";
    public const int MaxGenerateQuantity = 200;
    public const int MinGenerateQuantity = 1;
    public const string ReportSystemName = "ExchangeLabelReport";
}
