/*
 * Identifies a sales order's customer. Ean and OrganizationIdentifier start null despite their
 * non-nullable types.
 */
namespace Qualara.Financial.Web.ServiceClients;
#nullable enable

public class SalesOrderActorDescriptor {
	public int? ActorId {
		get;
		set;
	}
	public string Ean {
		get;
		set;
	} = null!;
	public string? FullName {
		get;
		set;
	}

	public string? Identification {
		get;
		set;
	} = null!;

	public string OrganizationIdentifier {
		get;
		set;
	} = null!;
}
