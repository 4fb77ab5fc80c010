/*
 * Platforms Android = 1 and iOS = 2; 0 names none.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public enum DeviceKind
    {
        Android = 1,
        iOS = 2
    }
}
