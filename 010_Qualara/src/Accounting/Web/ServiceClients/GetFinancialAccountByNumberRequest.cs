/*
 * Request naming an account by a required number, with an Optional organizational unit id that
 * callers may omit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetFinancialAccountByNumberRequest : IRequest
    {
        public required int Number { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
    }
}
