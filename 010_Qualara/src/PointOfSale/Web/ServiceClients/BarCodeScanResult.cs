/*
 * Outcome of a barcode scan: a result code plus an optional error message.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class BarCodeScanResult
{
    public BarCodeScanResultCode Code { get; set; }
    public string? ErrorMessage { get; set; }
}
