/*
 * Implements IIsStringUniqueRequest with a required Pattern and an Optional list of ids to
 * exclude, the same shape as CheckSubscriptionSystemNameUniqueRequest.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class CheckActionCodeSystemNameUniqueRequest : IIsStringUniqueRequest
    {
        public Optional<List<int>> IdsToExclude { get; set; }

        public required string Pattern { get; set; }
    }
}
