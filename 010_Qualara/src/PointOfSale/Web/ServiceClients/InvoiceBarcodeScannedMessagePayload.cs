/*
 * Push message payload that carries only the numeric identifier of a scanned invoice.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class InvoiceBarcodeScannedMessagePayload : IPushMessagePayload
{
    public int InvoiceNumericIdentifier { get; set; }
}
