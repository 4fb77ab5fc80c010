/*
 * Request with one required token string that every object initializer must set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetEconomicJournalInfosRequest : IRequest
    {
        public required string AgreementGrantToken { get; set; }
    }
}
