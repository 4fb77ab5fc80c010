/*
 * Blocking form of the note-answer send, which logs any exception as a warning before rethrowing
 * it.
 */
using System;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    partial class FinancialApplicationNotesApiServiceClient
    {
        public Response<Unit> SendApplicationNoteAnswerToSupport(
            SendApplicationNoteAnswerToSupportCommand command)
        {
            try
            {
                // The Unit response reports success or failure only through its envelope.
                return _httpSender.Post<Response<Unit>>(
                         command, "financial", "financialApplicationNotes", "sendApplicationNoteAnswerToSupport");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                // Rethrows the original exception so its stack trace is kept.
                throw;
            }
        }
    }
}
