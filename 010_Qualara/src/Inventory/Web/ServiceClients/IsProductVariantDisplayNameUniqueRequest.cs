/*
 * Uniqueness check for a variant display name within one product. Both Pattern and ProductId are
 * required, while IdsToExclude is Optional.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class IsProductVariantDisplayNameUniqueRequest : IIsStringUniqueRequest
    {
        public Optional<List<int>> IdsToExclude { get; set; }
        public required string Pattern { get; set; }
        public required int ProductId { get; set; }
    }
}
