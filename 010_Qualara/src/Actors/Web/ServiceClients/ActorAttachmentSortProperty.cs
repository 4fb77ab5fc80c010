/*
 * Sort keys for actor attachments numbered 1 (Title) to 5 (MimeType).
 */
namespace Qualara.Actors.Web.ServiceClients;
public enum ActorAttachmentSortProperty
{
    Title = 1,
    FileName,
    CreatedAt,
    AttachmentTypeDisplayName,
    MimeType,
}
