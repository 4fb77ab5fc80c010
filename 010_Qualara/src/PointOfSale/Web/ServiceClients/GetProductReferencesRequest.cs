using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// ? returns the root products and the contained/recursive products and their base-products
public class GetProductReferencesRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required tab id whose references are returned.
    /// </summary>
    public required int TabId { get; set; }

    /* DO NOT add ToString! */
}
