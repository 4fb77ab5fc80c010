namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>The files attached to one owner in Sapera (an invoice, a payout): listed, read, added and removed.</summary>
public interface IOwnerFiles
{
    Task<IReadOnlyList<InvoiceAttachmentItem>> AttachmentsAsync(int ownerId);

    Task<byte[]> ContentAsync(int mediaItemId);

    Task AddAsync(int ownerId, string fileName, string contentType, byte[] content);

    Task DeleteAsync(int attachmentId);
}
