/*
 * Declares a single blocking command that sends an application note answer and returns only a
 * Response<Unit> envelope with no payload.
 */
using System.Net.Http;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Newtonsoft.Json;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial interface IFinancialApplicationNotesApiServiceClient
    {
		[MustUseReturnValue]
        Response<Unit> SendApplicationNoteAnswerToSupport(SendApplicationNoteAnswerToSupportCommand command);
    }
}
