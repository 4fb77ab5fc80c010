/*
 * Discount update carrying the id of one discount.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddActorDiscountUpdate : IActorDiscountUpdate
    {
        public int DiscountId { get; set; }
    }
}
