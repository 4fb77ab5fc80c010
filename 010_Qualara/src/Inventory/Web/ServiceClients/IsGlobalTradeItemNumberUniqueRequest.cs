/*
 * Uniqueness check for a global trade item number, with a required Pattern, Optional product and
 * variant ids to exclude, and an Optional variants-by-product flag.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class IsGlobalTradeItemNumberUniqueRequest : IRequest
    {
        public Optional<bool> ExcludeVariantsByProductIds { get; set; }
        public required string Pattern { get; set; }
        public Optional<IList<int>> ProductIdsToExclude { get; set; }
        public Optional<IList<int>> VariantIdsToExclude { get; set; }
    }
}
