/*
 * Relation types numbered from 0, so the default value is DepartmentUnion.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
    public enum SeldatixRelationType
    {
        DepartmentUnion = 0,
        UnionAllotment = 1,
        AllotmentOwner = 2,
        AllotmentCoOwner = 3,
        UnionMember = 4,
    }
}
