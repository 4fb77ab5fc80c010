/*
 * Creates an inventory attachment tying a media item, file name, title and document type to an
 * owner given by id and kind; all but MimeType are required and the result is int.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateInventoryAttachmentCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<int>
    {
        public required int DocumentTypeId { get; set; }

        public required string FileName { get; set; }

        public required int MediaItemId { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> MimeType { get; set; }

        public required int OwnerId { get; set; }

        public required InventoryAttachmentOwnerKind OwnerKind { get; set; }

        public required string Title { get; set; }
    }
}
