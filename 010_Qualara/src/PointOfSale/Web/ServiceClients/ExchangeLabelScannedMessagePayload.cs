/*
 * Push message payload wrapping the ExchangeLabelModel of a scanned exchange label.
 */
using Qualara.Core.Contract.Api.Push;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class ExchangeLabelScannedMessagePayload : IPushMessagePayload
    {
        public ExchangeLabelModel ExchangeLabel { get; set; }
    }
}
