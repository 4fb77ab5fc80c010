/*
 * Result codes for creating a stock transfer: success, one of two missing draft setups, or missing
 * stock.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public enum CreateStockTransferResultCode
    {
        Success = 1,

        MissingStockTransferDraftSetup = 2,

        MissingAccountingDraftSetup = 3,

        MissingStock = 4,
    }
}
