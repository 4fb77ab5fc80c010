/*
 * Request that names one incoming email inbox by its required InboxId.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetIncomingEmailInboxRequest : IRequest
{
    public required int InboxId { get; set; }
}
