/*
 * Request for one incoming email message by its required Id. The optional PropertiesToLoad chooses
 * what is loaded with it.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetIncomingEmailMessageRequest : IRequest
{
    public required int Id { get; set; }

    public Optional<IncomingEmailMessageProperties> PropertiesToLoad { get; set; }
}
