/*
 * Applies a list of model updates to the incoming email message with the given id. Both fields are
 * required.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    public class UpdateIncomingMessageCommand : ICommand
    {
        public required int MessageId { get; set; }
        public required List<IModelUpdateContract<IncomingEmailMessage>> ModelUpdates { get; set; }
    }
}
