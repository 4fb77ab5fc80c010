/*
 * Extends IFinancialApplicationNotesApiServiceClient with a Task-based form of sending an
 * application note answer, which resolves to a Response<Unit> with no payload.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial interface IFinancialApplicationNotesApiServiceAsyncClient : IFinancialApplicationNotesApiServiceClient
    {
		[MustUseReturnValue]
        Task<Response<Unit>> SendApplicationNoteAnswerToSupportAsync(SendApplicationNoteAnswerToSupportCommand command);
	}
}
