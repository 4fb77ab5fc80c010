/*
 * Pairs a command that names the incoming email message to mark for manual processing with a
 * result that reports success and a code.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Communication.Web.ServiceClients
{
    public class MarkIncomingEmailMessageForManualProcessingCommand : ICommand
    {
        /// <summary>
        /// Marked required, so every object initializer must set it.
        /// </summary>
        public required int MessageId { get; set; }
    }

    public class MarkIncomingEmailMessageForManualProcessingResult
    {
        public bool IsSuccess { get; set; }
        public MarkIncomingEmailMessageForManualProcessingResultCode ResultCode { get; set; }
    }
}
