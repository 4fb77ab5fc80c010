/*
 * Pairs an actor id with the result code for one external data update.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class UpdateActorsExternalDataResultItem
{
	public int ActorId { get; set; }

	public UpdateActorsExternalDataResultCode ResultCode { get; set; }
}
