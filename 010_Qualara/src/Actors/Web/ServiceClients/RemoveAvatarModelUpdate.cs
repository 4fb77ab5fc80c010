/*
 * An actor model update with no data, whose type alone names the change.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class RemoveAvatarModelUpdate : IModelUpdateContract<Actor>;
