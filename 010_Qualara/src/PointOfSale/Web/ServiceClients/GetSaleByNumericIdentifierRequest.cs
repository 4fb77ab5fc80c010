using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a sale identified by a numeric identifier.
public class GetSaleByNumericIdentifierRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required numeric identifier of the sale.
    /// </summary>
    public required int NumericIdentifier { get; set; }
}
