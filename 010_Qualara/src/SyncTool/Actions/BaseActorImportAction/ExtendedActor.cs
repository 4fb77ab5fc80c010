/*
 * Holds an optional service-client Actor that the customer and supplier import classes below
 * extend.
 */
using Qualara.Actors.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.BaseActorImportAction;

public class ExtendedActor
{
	/// <summary>
	/// May be null until an actor is fetched or created.
	/// </summary>
	public Actor? Actor { get; set; }
}
