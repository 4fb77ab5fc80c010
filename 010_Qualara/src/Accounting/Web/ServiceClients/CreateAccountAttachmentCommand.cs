/*
 * Command linking a media item id to an account id. File name and title are required, and the MIME
 * type is Optional, so a caller may omit it.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateAccountAttachmentCommand : ICommand
    {
        public required int AccountId { get; set; }
        public required string FileName { get; set; }
        public required int MediaItemId { get; set; }
        public Optional<string> MimeType { get; set; }
        public required string Title { get; set; }
    }
}
