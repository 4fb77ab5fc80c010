using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Communication.Web.ServiceClients
{
    /// <summary>
    /// Splits an incoming message so that each new message holds one PDF attachment.
    /// </summary>
    public class SplitIncomingEmailMessageByPdfAttachmentsCommand : ICommand
    {
        /// <summary>
        /// the original message will be deleted, and new split messages will be created, each one with a single PDF attachment if original message has more than 1 attachment
        /// </summary>
        public required int SourceMessageId { get; set; }
    }
}
