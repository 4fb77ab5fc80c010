/*
 * Result of creating a claim: the claim id and a result code.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateInventoryClaimResult
    {
        public int InventoryClaimId { get; set; }
        public CreateInventoryClaimResultCode ResultCode { get; set; }
    }
}
