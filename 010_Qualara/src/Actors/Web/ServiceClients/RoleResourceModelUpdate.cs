/*
 * A role update that sets display texts for the required culture name. Each text is an Optional
 * around a nullable string.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class RoleResourceModelUpdate : IModelUpdateContract<Role>
{
	public required string CultureName { get; set; }

	public Optional<string?> DisplayName { get; set; }

	public Optional<string?> SubjectDisplayName { get; set; }
}
