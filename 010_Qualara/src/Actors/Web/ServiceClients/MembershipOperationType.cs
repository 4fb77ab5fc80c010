/*
 * Membership operations Add = 1 and Remove = 2; 0 names none.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
    public enum MembershipOperationType
    {
        Add = 1,
        Remove = 2,
    }
}
