using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Determines the refund candidates wrt. the given sale and the respective sale's payment-infos contained.
public class GetSalePaymentRefundCandidatesRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required id of the sale whose refund candidates are found.
    /// </summary>
    public required int SaleId { get; set; }
}
