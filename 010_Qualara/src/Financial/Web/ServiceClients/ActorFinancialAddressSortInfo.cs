/*
 * Sort key for actor financial address lists; every initializer must set both the property and the
 * direction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ActorFinancialAddressSortInfo
    {
        public required ActorFinancialAddressSortProperty Property { get; set; }
        public required SortDirection SortDirection { get; set; }
    }
}
