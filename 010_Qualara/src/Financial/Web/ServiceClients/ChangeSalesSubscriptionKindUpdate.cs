/*
 * Sets the kind of a SalesSubscription through one required SalesSubscriptionKind value.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ChangeSalesSubscriptionKindUpdate : IModelUpdateContract<SalesSubscription>
    {
        public required SalesSubscriptionKind Kind { get; set; }
    }
}
