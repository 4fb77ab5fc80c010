/*
 * Pairs raw barcode data text with the kind of barcode it is.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class BarcodeInfo
{
    public string BarcodeData { get; set; }
    public BarcodeKind BarcodeKind { get; set; }
}
