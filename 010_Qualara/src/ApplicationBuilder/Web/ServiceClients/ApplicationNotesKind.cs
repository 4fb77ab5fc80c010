/*
 * Note kinds numbered 1 to 4, so the default 0 names none.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public enum ApplicationNotesKind
    {
        ReleaseNotes = 1,
        FAQ = 2,
        Guides = 3,
        Notification = 4
    }
}
