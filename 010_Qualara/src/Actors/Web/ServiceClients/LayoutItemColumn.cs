/*
 * Two layout columns numbered from 1, so 0 names no member.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
    public enum LayoutItemColumn
    {
        Left = 1,
        Right = 2,
    }
}
