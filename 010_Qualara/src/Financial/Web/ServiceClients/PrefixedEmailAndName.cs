/*
 * Email address and name with a display prefix and a nullable actor id.
 */
namespace Qualara.Financial.Web.ServiceClients
{
	public class PrefixedEmailAndName
	{
		public int? ActorId { get; set; }
		public string DisplayPrefix { get; set; }
		public string Email { get; set; }
		public string Name { get; set; }
	}
}
