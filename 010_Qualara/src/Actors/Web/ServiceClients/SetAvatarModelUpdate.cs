/*
 * An actor model update pointing the avatar at the image with the required id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class SetAvatarModelUpdate : IModelUpdateContract<Actor>
{
	public required int AvatarImageId { get; set; }
}
