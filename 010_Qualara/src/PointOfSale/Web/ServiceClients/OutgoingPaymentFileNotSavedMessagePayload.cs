/*
 * Push message payload reporting an outgoing payment file that was not saved: its path, the error
 * text and a reason.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class OutgoingPaymentFileNotSavedMessagePayload : IPushMessagePayload
{
    public string Error { get; set; }

    public string FilePath { get; set; }

    public OutgoingPaymentFileNotSavedReason Reason { get; set; }
}
