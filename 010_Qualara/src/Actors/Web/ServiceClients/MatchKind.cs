/*
 * Match kinds Full = 1 and Partial = 2; 0 names none.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
    public enum MatchKind
    {
        Full = 1,
        Partial = 2,
    }
}
