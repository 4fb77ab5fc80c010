/*
 * A model update for an IncomingEmailInbox that removes one auto-processing sender address,
 * identified by its id.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Communication.Web.ServiceClients
{
    public class RemoveAutoProcessingSenderEmailUpdate : IModelUpdateContract<IncomingEmailInbox>
    {
        public required int AutoProcessingSenderEmailId { get; set; }
    }
}
