/*
 * Request naming one import accounting draft by a required int id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetImportAccountingDraftInfoRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
