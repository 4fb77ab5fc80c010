/*
 * Notification giving a source id, its source type system name and whether it has attachments.
 */
namespace Qualara.Accounting.Web.ServiceClients;
public class AppendixSourcesAttachmentsChangedNotification {
    public bool HasAttachments { get; set; }
    public int SourceId { get; set; }
    public string SourceTypeSystemName { get; set; }
}
