using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a list of SaleRefunds belonging to the given sale.
public class GetSaleRefundsRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required id of the sale whose refunds are listed.
    /// </summary>
    public required int SaleId { get; set; }
}
