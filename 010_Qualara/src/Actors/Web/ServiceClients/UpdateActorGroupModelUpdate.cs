/*
 * A group update whose display name and media item id are each an Optional around a nullable
 * value.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class UpdateActorGroupModelUpdate : IModelUpdateContract<ActorGroup>
{
	public Optional<string?> DisplayName { get; set; }

	public Optional<int?> MediaItemId { get; set; }
}
