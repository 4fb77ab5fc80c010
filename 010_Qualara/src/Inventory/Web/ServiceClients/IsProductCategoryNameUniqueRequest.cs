/*
 * Uniqueness check for a product category name, where Pattern must be set and IdsToExclude is
 * Optional.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class IsProductCategoryNameUniqueRequest : IIsStringUniqueRequest
    {
        public Optional<List<int>> IdsToExclude { get; set; }
        public required string Pattern { get; set; }
    }
}
