/*
 * Request for shipping methods, narrowed by optional Ids, with ShowDeleted as an optional flag
 * about deleted entries.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetShippingMethodsRequest : IRequest, IPolymorphicModel
    {
        public Optional<IList<int>> Ids { get; set; }

        public Optional<bool> ShowDeleted { get; set; }
    }
}
