/*
 * Request for a single sale refund, selected by its required integer id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a SaleRefund.
public class GetSaleRefundRequest :
    IRequest,
    IPolymorphicModel
{
    public required int Id { get; set; }
}
