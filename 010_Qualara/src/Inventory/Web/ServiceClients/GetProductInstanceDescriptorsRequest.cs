/*
 * Batch form of the descriptor request, taking a required list of instance IDs.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceDescriptorsRequest: IRequest
    {
        public required IList<int> Ids { get; set; }
    }
}
