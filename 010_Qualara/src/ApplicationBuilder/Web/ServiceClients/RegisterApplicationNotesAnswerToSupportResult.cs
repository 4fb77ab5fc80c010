/*
 * Outcome of registering that answer: an IsSuccess flag and a ResultCode with more detail.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class RegisterApplicationNotesAnswerToSupportResult
    {
        public bool IsSuccess { get; set; }
        public RegisterApplicationNotesAnswerToSupportResultCode ResultCode { get; set; }
    }
}
