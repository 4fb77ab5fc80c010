/*
 * Lists the three outcomes a media item delete result can report.
 */
namespace Qualara.Media.Web.ServiceClients
{
	public enum MediaItemDeleteKind
	{
		NotFound,
		Deleted,
		ObjectLinked
	}
}
