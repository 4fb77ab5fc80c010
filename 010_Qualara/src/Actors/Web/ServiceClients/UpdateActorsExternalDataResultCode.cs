/*
 * Result codes Success = 1 and ActorNotExists = 2; 0 names none.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.Actors.Web.ServiceClients
{
    public enum UpdateActorsExternalDataResultCode
    {
        Success = 1,
        ActorNotExists = 2,
    }
}
