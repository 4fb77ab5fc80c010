/*
 * Changes one rental option of a SalesSubscription, selected by the required OptionId, with an
 * Optional deactivation flag and order.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ChangeSalesSubscriptionRentalOptionUpdate : IModelUpdateContract<SalesSubscription>
    {
        public Optional<bool> IsDeactivated { get; set; }

        public required int OptionId { get; set; }

        public Optional<int> Order { get; set; }
    }
}
