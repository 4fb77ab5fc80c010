/*
 * Sort keys for event log records numbered 1 to 5, so 0 names none.
 */
using System;
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public enum EventLogRecordSortProperty
    {
        CreatedAt = 1,
        Type = 2,
        Subject = 3,
        Description = 4,
        OrganizationalUnit = 5
    }
}
