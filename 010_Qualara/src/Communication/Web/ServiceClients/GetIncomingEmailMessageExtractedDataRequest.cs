/*
 * Request for the extracted data of the message with the required IncomingEmailMessageId.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetIncomingEmailMessageExtractedDataRequest : IRequest
{
    public required int IncomingEmailMessageId { get; set; }
}
