/*
 * Batch form of the by-number account lookup: the Numbers list is required at construction, while
 * InShadow and OrganizationalUnitId stay Optional.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetInventoryFinancialAccountsByNumbersRequest : IRequest
    {
        public Optional<bool> InShadow { get; set; }

        public required IList<int> Numbers { get; set; }

        public Optional<int> OrganizationalUnitId { get; set; }
    }
}
