/*
 * Sets an external reference identifier for incoming email messages, found through an entity id
 * and an entity reference kind. All three fields are required.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Communication.Web.ServiceClients
{
    public class SetIncomingEmailMessagesExternalReferenceIdentifierCommand : ICommand
    {
        public required int EntityId { get; set; }
        public required IncomingEmailMessageEntityReferenceKind EntityKind { get; set; }
        public required string Identifier { get; set; }
    }
}
