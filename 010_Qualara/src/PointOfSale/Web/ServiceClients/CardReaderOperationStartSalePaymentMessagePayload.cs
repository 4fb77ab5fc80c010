/*
 * Push payload that starts a sale payment on a card reader, carrying the operation description and
 * a sale overview, either of which may be null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CardReaderOperationStartSalePaymentMessagePayload : IPushMessagePayload, IPolymorphicModel
{
    public CardReaderOperationInfo? Operation { get; set; }
    public SaleLocalAgentOverview? SaleOverview { get; set; }
}
