using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Returns the workflow types currently in use for each listed product instance.
    /// </summary>
    public class GetProductInstanceActualCommunicationWorkflowTypesRequest: IRequest
    {
        /// <summary>
        /// IDs of product instances to work with.
        /// </summary>
        public required IList<int> ProductInstanceIds { get; set; }
    }
}
