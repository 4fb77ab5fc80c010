using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a list of strings, where each item is the identifier of the corresponding sale.
public class GetSaleIdentifiersRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required list of sale ids whose identifiers are returned.
    /// </summary>
    public required IList<int> Ids { get; set; }
}
