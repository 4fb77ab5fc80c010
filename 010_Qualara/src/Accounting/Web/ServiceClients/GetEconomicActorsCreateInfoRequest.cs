/*
 * Asks for actor creation info given a required agreement grant token string.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetEconomicActorsCreateInfoRequest : IRequest
    {
        public required string AgreementGrantToken { get; set; }
    }
}
