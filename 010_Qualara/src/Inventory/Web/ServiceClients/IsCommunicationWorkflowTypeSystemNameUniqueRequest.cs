/*
 * Uniqueness check request for a communication workflow type system name, with the required
 * Pattern string and an Optional list of ids to exclude.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class IsCommunicationWorkflowTypeSystemNameUniqueRequest : IIsStringUniqueRequest
    {
        public Optional<List<int>> IdsToExclude { get; set; }
        public required string Pattern { get; set; }
    }
}
