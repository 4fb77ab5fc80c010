/*
 * Request with a required Pattern and an Optional list of ids to exclude, the same shape as
 * CheckActionCodeSystemNameUniqueRequest.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class CheckSubscriptionSystemNameUniqueRequest : IIsStringUniqueRequest
    {
        public Optional<List<int>> IdsToExclude { get; set; }

        public required string Pattern { get; set; }
    }
}
