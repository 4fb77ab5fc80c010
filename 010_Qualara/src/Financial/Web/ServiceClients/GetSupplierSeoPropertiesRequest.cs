using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Represent a request to get supplier seo properties entity.
    /// </summary>
    public class GetSupplierSeoPropertiesRequest : IRequest, IPolymorphicModel
    {
        /// <summary>
        /// SupplierActorId selects the supplier whose SEO properties are returned.
        /// </summary>
        public required int SupplierActorId { get; set; }
    }
}
