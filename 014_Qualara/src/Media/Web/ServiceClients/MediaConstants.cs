/*
 * Shared media string constants: two MIME type strings and a reserved media item name.
 */
namespace Qualara.Media.Web.ServiceClients;

public static class MediaConstants
{
    public const string MimeTypePdf = "application/pdf";
    public const string MimeTypePng = "image/png";
    public const string AppSpinnerMediaItemName = "__application_tenant_spinner_media__";
}
