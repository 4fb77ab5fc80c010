/*
 * Sort keys numbered 1 to 3, so the default 0 is unnamed.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public enum ApplicationNotesApproveRecordSortProperty
    {
        CreatedAt = 1,
        TenantName = 2,
        UserName = 3
    }
}
