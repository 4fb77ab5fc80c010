/*
 * URL kinds start at None = 1, so the default 0 names no member.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public enum ActionUrlKind
    {
        None = 1,
        DefinedByNotificationActionType = 2,
        Absolute = 3
    }
}
