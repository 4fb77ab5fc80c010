/*
 * Uniqueness check for a product instance registration number, with a required Pattern, Optional
 * ids to exclude, and Optional ProductIds typed as IList rather than List.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class IsProductInstanceRegistrationNumberUniqueRequest : IIsStringUniqueRequest
    {
        public Optional<List<int>> IdsToExclude { get; set; }
        public required string Pattern { get; set; }
        public Optional<IList<int>> ProductIds { get; set; }
    }
}
