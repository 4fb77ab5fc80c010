/*
 * Queries product category info, and every criterion is Optional: id lists to include or exclude,
 * flags for abstract, disabled and shadow items, an organization unit and a search pattern. Since
 * no member is required, a request with nothing set still compiles.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductCategoriesInfosRequest : IRequest
    {
        public Optional<IList<int>> Ids { get; set; }

        public Optional<IList<int>> IdsToExclude { get; set; }

        public Optional<bool> IncludeAbstract { get; set; }

        public Optional<bool> IncludeDisabled { get; set; }

        public Optional<bool> InShadow { get; set; }

        public Optional<int> OrganizationUnitId { get; set; }

        public Optional<string> SearchPattern { get; set; }
    }
}
