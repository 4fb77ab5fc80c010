/*
 * Request shaped like the journal-infos request: only a required token string, set at
 * initialization.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetEconomicVatAccountInfosRequest : IRequest
    {
        public required string AgreementGrantToken { get; set; }
    }
}
