/*
 * App kinds numbered 1 and 2, so the default 0 is unnamed.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public enum AppKind
    {
        MisaviaMobile = 1,
        MisaviaOffline = 2
    }
}
