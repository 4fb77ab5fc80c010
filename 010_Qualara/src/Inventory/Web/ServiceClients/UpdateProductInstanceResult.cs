/*
 * Result that reports a product instance update outcome as a single ResultCode.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateProductInstanceResult
    {
        public UpdateProductInstanceResultCode ResultCode { get; set; }
    }
}
