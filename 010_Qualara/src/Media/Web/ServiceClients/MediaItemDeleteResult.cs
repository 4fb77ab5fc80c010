/*
 * Pairs a media item id with the kind of outcome its delete had.
 */
namespace Qualara.Media.Web.ServiceClients
{
	public class MediaItemDeleteResult
	{
		public MediaItemDeleteKind DeleteKind { get; set; }
		public int Id { get; set; }
	}
}
