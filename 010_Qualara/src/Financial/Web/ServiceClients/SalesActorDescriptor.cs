/*
 * Describes a sales actor by nullable actor id, full name, identification and organization
 * identifier.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SalesActorDescriptor
{
	public int? ActorId { get; set; }

	public string FullName { get; set; }

	public string Identification { get; set; }

	public string OrganizationIdentifier { get; set; }
}
