/*
 * Requests product loyalty infos for the list of Ids, which every initializer must set.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductLoyaltyInfosRequest : IRequest
    {
        /// <inheritdoc cref="GetProductLoyaltyInfosRequest"/>
        public required IList<int> Ids { get; set; }
    }
}
