/*
 * One usage kind, ApproveRecords = 1; 0 names none.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public enum ApplicationNotesUsageKind
    {
        ApproveRecords = 1
    }
}
