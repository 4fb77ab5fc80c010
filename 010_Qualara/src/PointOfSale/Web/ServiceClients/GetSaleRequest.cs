using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Return a single SaleInfo
public class GetSaleRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required sale id; PropertiesToLoad is Optional and may be left out.
    /// </summary>
    public required int Id { get; set; }

    public ApiContract.Optional<SaleProperties> PropertiesToLoad { get; set; }
    /* DO NOT add ToString! */
}
