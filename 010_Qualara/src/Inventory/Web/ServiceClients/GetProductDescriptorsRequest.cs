/*
 * Request listing the product IDs whose descriptors are wanted, with an optional InShadow switch
 * like the single-item requests.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductDescriptorsRequest: IRequest
    {
        public required IList<int> Ids { get; set; }
        public Optional<bool> InShadow { get; set; }
    }
}
