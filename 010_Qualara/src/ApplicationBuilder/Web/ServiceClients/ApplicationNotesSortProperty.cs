/*
 * A single sort key, CreatedAt = 1, so 0 is unnamed.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public enum ApplicationNotesSortProperty
    {
        CreatedAt = 1
    }
}
