/*
 * Request that takes a required list of product ids and an optional list of usage kinds to check.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetFinancialProductUsagesRequest : IRequest
    {
        /// <summary>
        /// Wrapped in Optional, while ProductIds below has to be supplied.
        /// </summary>
        public Optional<IList<FinancialProductUsageKind>> CheckUsageKinds { get; set; }

        public required IList<int> ProductIds { get; set; }
    }
}
