/*
 * Request for purchase order infos of suppliers, requiring one organizational unit id and a list
 * of supplier actor ids.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetSupplierPurchaseOrdersInfosRequest : IRequest, IPolymorphicModel
    {
        public required int OrganizationalUnitId { get; set; }

        public required IList<int> SupplierActorIds { get; set; }
    }
}
