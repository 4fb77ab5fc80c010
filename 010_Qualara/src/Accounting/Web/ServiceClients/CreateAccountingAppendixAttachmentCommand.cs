/*
 * Command that adds an attachment to an accounting appendix and returns an int. Appendix id, media
 * item id, file name and title are required. IsNotRemovable and MimeType are wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateAccountingAppendixAttachmentCommand : ICommandWithResult<int>
    {
        public required int AppendixId { get; set; }
        public required string FileName { get; set; }
        public Optional<bool> IsNotRemovable { get; set; }
        public required int MediaItemId { get; set; }
        public Optional<string> MimeType { get; set; }
        public List<IModelUpdateContract<AccountingAppendixAttachment>> ModelUpdates { get; set; }
        public required string Title { get; set; }

        /// <summary>
        /// Starts ModelUpdates as an empty list, so callers can add updates without first assigning
        /// a list.
        /// </summary>
        public CreateAccountingAppendixAttachmentCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<AccountingAppendixAttachment>>();
        }
    }
}
