/*
 * Setting keys for the barcode scanner. Only Name, BarCodeDeviceId and ReplaceCharPattern carry a
 * Pos prefix and differ from their member names; the rest match their member names exactly.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public static class BarCodeScannerCategory
{
    public const string BarCodeDeviceId = "PosBarcodeDeviceId";
    public const string IsBarcodeRecievingAllowed = "IsBarcodeRecievingAllowed";
    public const string MessageProcessingDelayInMs = "MessageProcessingDelayInMs";
    public const string Name = "PosBarCodeScanner";
    public const string ProductBarCodeRegEx = "ProductBarCodeRegEx";
    public const string ReplaceCharPattern = "PosBarecodeReplaceCharPattern";
}
