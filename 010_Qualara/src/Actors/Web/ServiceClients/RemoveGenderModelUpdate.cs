/*
 * An actor model update with no members, whose type itself names the change.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class RemoveGenderModelUpdate : IModelUpdateContract<Actor>;
