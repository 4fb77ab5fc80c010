using System.Net.Http;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Retrieve a sales order task type setup entity.
    /// </summary>
    public class GetSalesOrderTaskTypeSetupRequest : IRequest, IPolymorphicModel
    {
        /// <summary>
        /// The single required Id selects one task type setup.
        /// </summary>
        public required int Id { get; set; }
    }
}
