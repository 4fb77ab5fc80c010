/*
 * Result codes for creating a sales price type, numbered from one; the second code concerns
 * another setup operation in progress.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public enum CreateSalesPriceTypeResultCode
    {
        Success = 1,

        OtherSetupOperationInProgress = 2,
    }
}
