/*
 * Pairs a media item id with its URL.
 */
namespace Qualara.Accounting.Web.ServiceClients;
public class AppendixAttachmentInfo {
    public int MediaItemId { get; set; }
    public string MediaItemUrl { get; set; }
}
