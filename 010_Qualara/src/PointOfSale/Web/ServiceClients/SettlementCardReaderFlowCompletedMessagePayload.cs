/*
 * A push message naming a settlement whose card reader flow completed.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SettlementCardReaderFlowCompletedMessagePayload : IPushMessagePayload {
        public int SettlementId { get; set; }
    }
}
