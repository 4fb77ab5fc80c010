/*
 * Applies a list of model updates, such as RemoveAutoProcessingSenderEmailUpdate, to the incoming
 * email inbox with the given id.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    public class UpdateIncomingEmailInboxCommand : ICommand
    {
        public required int EntityId { get; set; }
        public required IList<IModelUpdateContract<IncomingEmailInbox>> ModelUpdates { get; set; }
    }
}
