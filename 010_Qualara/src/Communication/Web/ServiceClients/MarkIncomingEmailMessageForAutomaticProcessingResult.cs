/*
 * Carries the outcome of marking an incoming email for automatic processing, as a success flag
 * plus a result code.
 */
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Communication.Web.ServiceClients
{
    public class MarkIncomingEmailMessageForAutomaticProcessingResult
    {
        public bool IsSuccess { get; set; }
        public MarkIncomingEmailMessageForAutomaticProcessingResultCode ResultCode { get; set; }
    }
}
