/*
 * Uniqueness-check contract implementing IIsStringUniqueRequest. It pairs a required Pattern
 * string with an Optional List of ids to exclude.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class IsTaskTypeSystemNameUniqueRequest : IIsStringUniqueRequest
    {
        public Optional<List<int>> IdsToExclude { get; set; }
        public required string Pattern { get; set; }
    }
}
