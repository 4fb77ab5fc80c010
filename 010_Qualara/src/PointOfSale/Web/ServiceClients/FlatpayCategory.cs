/*
 * Setting keys for a payment terminal integration, grouped under the category Name: enablement,
 * API kind, company id, terminal serial number and receipt printing options. Each key starts with
 * the category name.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public static class FlatpayCategory
{
    public const string ApiKind = "FlatpayApiKind";
    public const string CompanyId = "FlatpayCompanyId";
    public const string DisableTerminalPrinting = "FlatpayDisableTerminalPrinting";
    public const string IsEnabled = "FlatpayIsEnabled";
    public const string Name = "Flatpay";
    public const string PrintAsOneReceipt = "FlatpayPrintAsOneReceipt";
    public const string TerminalSerialNumber = "FlatpayTerminalSerialNumber";
}
