/*
 * Holds the external identifier of a media source hosted on YouTube.
 */
namespace Qualara.Media.Web.ServiceClients
{
	public class YoutubeMediaSource
	{
		public string ExternalId { get; set; }
	}
}
