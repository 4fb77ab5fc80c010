/*
 * Command carrying the customer subscription ids to switch on for Billwerk synchronization; an
 * initializer must set the list.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class TurnOnCustomerSubscriptionsSynchronizationToBillwerkCommand : ICommand
    {
        public required IList<int> CustomerSubscriptionIds { get; set; }
    }
}
