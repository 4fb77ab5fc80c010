/*
 * Outcomes for marking a default representative; Success is 1, and 0 names none.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
    public enum MarkRepresentativeDefaultResultKind
    {
        Success = 1,
        ActorNotFound = 2,
        ActorIsNotOrgUnitRepresentative = 3,
        ActorDeleted = 4,
        ActorArchived = 5
    }
}
