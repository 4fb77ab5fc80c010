/*
 * Asynchronous notes client whose one method posts the command under financial and
 * financialApplicationNotes and returns the sender's task unawaited.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    partial class FinancialApplicationNotesApiServiceClient
    {
        /// <summary>
        /// The Unit payload means the caller learns only what the response envelope reports.
        /// </summary>
        public Task<Response<Unit>> SendApplicationNoteAnswerToSupportAsync(
            SendApplicationNoteAnswerToSupportCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(
                     command, "financial", "financialApplicationNotes", "sendApplicationNoteAnswerToSupport");

            task.ConfigureAwait(false);
            return task;
        }
    }
}
