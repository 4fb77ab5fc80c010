/*
 * Records describing a customer's attached file and an attachment category, plus a check on
 * whether the file can be previewed by its MIME type.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record CustomerAttachment(
    int Id,
    string Title,
    string FileName,
    string MimeType,
    int MediaItemId,
    string? Type,
    DateTimeOffset? AddedAt)
{
    private const string Pdf = "application/pdf";
    private const string ImagePrefix = "image/";

    /// <summary>
    /// The PDF match is exact and case-sensitive, while the image prefix ignores case.
    /// </summary>
    public bool CanShow => MimeType == Pdf
                           || MimeType.StartsWith(ImagePrefix, StringComparison.OrdinalIgnoreCase);
}

public sealed record CustomerAttachmentType(int Id, string Name);
