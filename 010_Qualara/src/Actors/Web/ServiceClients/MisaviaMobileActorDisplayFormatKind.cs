/*
 * Actor display formats ActorText = 1 and FullName = 2; default 0 is unnamed.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.Actors.Web.ServiceClients
{
    public enum MisaviaMobileActorDisplayFormatKind
    {
        ActorText = 1,
        FullName = 2
    }
}
