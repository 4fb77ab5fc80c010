/*
 * Request naming one financial account by a required int id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetFinancialAccountRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
