/*
 * Names where a media item's content comes from, with Unknown as one of the options.
 */
namespace Qualara.Media.Web.ServiceClients
{
	public enum MediaSourceKind
	{
		FileSystem,
		YouTube,
		Vimeo,
		Repository,
		Unknown
	}
}
