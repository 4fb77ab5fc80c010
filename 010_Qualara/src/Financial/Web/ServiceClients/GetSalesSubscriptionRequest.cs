/*
 * Request for one sales subscription by Id, which the required modifier makes every initializer
 * set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Retrieve a sales subscription.
    /// </summary>
    public class GetSalesSubscriptionRequest : IRequest, IPolymorphicModel
    {
        public required int Id { get; set; }
    }
}
