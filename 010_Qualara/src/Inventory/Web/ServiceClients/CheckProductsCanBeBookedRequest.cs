/*
 * Request carrying a required list of product ids as integers, set by the initializer.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckProductsCanBeBookedRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required System.Collections.Generic.IList<int> ProductIds { get; set; }
}
