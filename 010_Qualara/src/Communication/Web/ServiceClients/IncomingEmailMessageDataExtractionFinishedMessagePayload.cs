/*
 * Push message payload naming the message whose data extraction finished and the extraction state
 * it ended in.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.Communication.Web.ServiceClients;

public class IncomingEmailMessageDataExtractionFinishedMessagePayload : IPushMessagePayload
{
    public IncomingEmailMessageDataExtractionState DataExtractionState { get; set; }

    public int IncomingEmailMessageId { get; set; }
}
