/*
 * An actor model update without members, whose type alone carries the change.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class RemoveUserReferenceModelUpdate : IModelUpdateContract<Actor>;
