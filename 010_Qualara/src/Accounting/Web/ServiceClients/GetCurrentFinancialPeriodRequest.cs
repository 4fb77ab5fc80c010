/*
 * Asks for the current financial period, optionally scoped to one metadata record id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetCurrentFinancialPeriodRequest : IRequest
    {
        public Optional<int> MetadataRecordId { get; set; }
    }
}
