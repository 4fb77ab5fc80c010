using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Represent a request to get the seo properties entities of several suppliers.
    /// </summary>
    public class GetSuppliersSeoPropertiesRequest : IRequest, IPolymorphicModel
    {
        /// <summary>
        /// This takes a concrete List, unlike the IList properties in the other requests.
        /// </summary>
        public required List<int> SupplierActorIds { get; set; }
    }
}
