/*
 * Direct label print outcome: success or no printer defined.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum DirectPrintLabelDraftResultCode
{
    Success = 1,
    PrinterNotDefined = 2,
}
