/*
 * Request for the attributes of product instances named by a required ID list.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceAttributesRequest: IRequest
    {
        public required IList<int> Ids { get; set; }
    }
}
