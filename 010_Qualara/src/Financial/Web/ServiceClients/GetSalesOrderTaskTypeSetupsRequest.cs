using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Get all sales order task type setup entities.
    /// </summary>
    public class GetSalesOrderTaskTypeSetupsRequest : IRequest, IPolymorphicModel
    {
        /// <summary>
        /// Ids and IdsToExclude are independent optional filters and can be set together.
        /// </summary>
        public Optional<IList<int>> Ids { get; set; }

        public Optional<IList<int>> IdsToExclude { get; set; }
    }
}
