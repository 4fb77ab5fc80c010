/*
 * Request for a product instance given a product ID and a serial number, both required.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceBySerialNumberRequest: IRequest
    {
        public required int ProductId { get; set; }
        public required string SerialNumber { get; set; } = null!;
    }
}
