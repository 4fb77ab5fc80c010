/*
 * Request for lite product infos of an explicit, required list of IDs.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInfoLiteByIdsRequest: IRequest
    {
        public required IList<int> Ids { get; set; }
    }
}
