/*
 * Person states numbered from zero, so default(PersonState) reads as Normal.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
    public enum PersonState
    {
        Normal = 0,
        Missing = 1,
        Emigrated = 2,
        Incapable = 3,
        Dead = 4,
    }
}
