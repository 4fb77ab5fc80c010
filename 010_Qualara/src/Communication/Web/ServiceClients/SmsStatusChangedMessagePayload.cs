/*
 * Push message payload that lists actor ids. The list starts empty rather than null, so callers
 * can add to it at once.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    public class SmsStatusChangedMessagePayload : IPushMessagePayload
    {
        public SmsStatusChangedMessagePayload()
        {
            ActorIds = new List<int>();
        }

        public IList<int> ActorIds { get; set; }
    }
}
