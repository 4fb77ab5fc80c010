/*
 * Declares an empty public class with no members or behaviour.
 */
namespace Qualara.Media.Web.ServiceClients
{
	public class MediaEntityTypes
	{
	}
}
