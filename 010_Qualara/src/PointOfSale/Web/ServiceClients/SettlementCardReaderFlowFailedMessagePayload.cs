/*
 * A push message naming a settlement whose card reader flow failed, with the status entry.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SettlementCardReaderFlowFailedMessagePayload : IPushMessagePayload {
        public int SettlementId { get; set; }
        public SettlementCardReaderStatusEntry StatusEntry { get; set; }
    }
}
