using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a sale identified by an identifier.
public class GetSaleByIdentifierRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required text identifier of the sale.
    /// </summary>
    public required string Identifier { get; set; }
}
