/*
 * Sends one SMS text to a list of phone descriptors. It may be linked to an entity and to an
 * organizational unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    public class SendSmsMessageCommand : ICommandWithResult<SendSmsResult>
    {
        /// <summary>
        /// Marked required, but an empty list still satisfies that.
        /// </summary>
        public required IList<SmsActorPhoneDescriptor> ActorPhoneDescriptors { get; set; }
        public Optional<SmsEntityRelation> EntityRelation { get; set; }

        public Optional<int> OrganizationalUnitId { get; set; }

        public required string Text { get; set; }
    }
}
