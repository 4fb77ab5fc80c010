/*
 * Request for product instance infos where every selector is optional: explicit Ids, an owner
 * actor, a product or a product variant, plus an organization unit scope. No member is required,
 * so an empty initializer compiles.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceInfosRequest: IRequest
    {
        public Optional<IList<int>> Ids { get; set; }
        public Optional<int> OrganizationUnitId { get; set; }
        public Optional<int> OwnerActorId { get; set; }
        public Optional<int> ProductId { get; set; }
        public Optional<int> ProductVariantId { get; set; }
    }
}
