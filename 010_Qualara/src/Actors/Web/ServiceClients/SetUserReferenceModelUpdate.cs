using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

/// <inheritdoc cref="IModelUpdateContract{Actor}"/>
public class SetUserReferenceModelUpdate : IModelUpdateContract<Actor>
{
	/// <summary>
	/// User who represents the actor.
	/// </summary>
	public required int UserId { get; set; }
}
