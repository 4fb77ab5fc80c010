/*
 * A push message naming a settlement and its updated card reader status entry.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SettlementCardReaderStatusUpdatedMessagePayload : IPushMessagePayload {
        public int SettlementId { get; set; }
        public SettlementCardReaderStatusEntry StatusEntry { get; set; }
    }
}
