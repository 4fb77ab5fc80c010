/*
 * Request with a required From, InstanceId and To; To is DateTime? and also required, so null must
 * be assigned explicitly when it is meant.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System;

namespace Qualara.Financial.Web.ServiceClients
{
    public class CheckRentalOptionCanBeUsedRequest : IRequest
    {
        public Optional<int> CustomerSubscriptionIdToExclude { get; set; }

        public required DateTime From { get; set; }

        public required int InstanceId { get; set; }

        public required DateTime? To { get; set; }
    }
}
