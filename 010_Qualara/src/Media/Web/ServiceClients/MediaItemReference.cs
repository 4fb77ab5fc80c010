/*
 * Points to a media item by its id and carries the item's name, MIME type, URL with its URL kind,
 * source kind and external id.
 */
namespace Qualara.Media.Web.ServiceClients
{
	public class MediaItemReference
	{
		public string ExternalId { get; set; }
		public string FileName { get; set; }
		public int MediaItemId { get; set; }
		public string MediaItemName { get; set; }
		public MediaSourceKind MediaSourceKind { get; set; }
		public string MimeType { get; set; }
		public string Url { get; set; }
		public UrlKind UrlKind { get; set; }
	}
}
