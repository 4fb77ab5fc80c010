/*
 * The outcome of reverting an actor deletion, given as a success flag plus a result code.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class RevertActorDeletionResult
{
	public RevertActorDeletionResultCode DeletionResultCode { get; set; }

	public bool IsSuccess { get; set; }
}
