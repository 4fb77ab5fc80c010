/*
 * Push message payload with no members; only its type carries meaning.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class TimeTrackingCommandBarcodeScannedMessagePayload : IPushMessagePayload
    {
    }
}
