/*
 * Request for an instance's last selling cost price, taking a required instance ID and a
 * BeforeStockDate timestamp.
 */
using System;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceLastSellingCostPriceRequest: IRequest
    {
        public required DateTimeOffset BeforeStockDate { get; set; }
        public required int InstanceId { get; set; }
    }
}
