using Qualara.Actors.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.CustomerContactPersonsImportAction;

/// <summary>
/// A customer resolved on the backend together with its existing contact persons.
/// </summary>
public class ExtendedCustomerContactPersons
{
	/// <summary>The customer identifier.</summary>
	public required string CustomerIdentifier { get; init; }

	/// <summary>The customer actor resolved on the backend.</summary>
	public required Actor Actor { get; init; }

	/// <summary>The contact persons of this customer.</summary>
	public required IReadOnlyList<ExistingContactPerson> ContactPersons { get; init; }
}
