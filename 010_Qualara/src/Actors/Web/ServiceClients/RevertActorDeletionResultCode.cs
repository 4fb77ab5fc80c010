/*
 * Success is 1 and ActorNotDeleted is 2; 0 names none.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
    public enum RevertActorDeletionResultCode
    {
        Success = 1,
        ActorNotDeleted = 2,
    }
}
