/*
 * Request for sales order types with two optional id lists: Ids to pick and IdsToExclude to leave
 * out.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetSalesOrderTypesRequest : IRequest, IPolymorphicModel
    {
        public Optional<IList<int>> Ids { get; set; }

        public Optional<IList<int>> IdsToExclude { get; set; }
    }
}
