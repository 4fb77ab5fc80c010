/*
 * Request matching product infos by identifiers within one supplier: SupplierActorId and the
 * identifier list are required, while the organizational unit scope is optional.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInfosBySupplierIdentifiersRequest: IRequest
    {
        public required IList<string> Identifiers { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
        public required int SupplierActorId { get; set; }
    }
}
