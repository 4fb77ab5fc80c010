/*
 * Request naming one import accounting draft by a required int id, with no other fields.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetImportAccountingDraftAccountOuSettingsRequest : IRequest
    {
        public required int DraftId { get; set; }
    }
}
