/*
 * Push message payload that names a payment option by its system name, with an optional amount.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class PaymentOptionBarcodeScannedMessagePayload : IPushMessagePayload
{
    public decimal? Amount { get; set; }

    public string PaymentOptionSystemName { get; set; }
}
