/*
 * Request for subscriptions that are candidates to run, optionally narrowed by customer
 * subscription ids, subscription ids and kind.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetSubscriptionsCandidatesToRunRequest : IRequest, IPolymorphicModel
    {
        public Optional<IList<int>> CustomerSubscriptionIds { get; set; }

        public Optional<SalesSubscriptionKind> Kind { get; set; }

        public Optional<IList<int>> SubscriptionIds { get; set; }
    }
}
