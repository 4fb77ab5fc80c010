/*
 * Batch form of GetProductInfoRequest: a required ID list with the same optional shadow switch and
 * organization unit scope.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInfosRequest: IRequest
    {
        public required IList<int> Ids { get; set; }
        public Optional<bool> InShadow { get; set; }
        public Optional<int> OrganizationUnitId { get; set; }
    }
}
