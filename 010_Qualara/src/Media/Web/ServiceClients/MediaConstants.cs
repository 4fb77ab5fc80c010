/*
 * Fixed strings for media: a reserved media item name and the PDF and PNG MIME types.
 */
namespace Qualara.Media.Web.ServiceClients;

public static class MediaConstants
{
    public const string AppSpinnerMediaItemName = "__application_tenant_spinner_media__";
    public const string MimeTypePdf = "application/pdf";
    public const string MimeTypePng = "image/png";
}
