/*
 * A single integer constant, compiled into callers, so changing it needs them rebuilt.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public static class EventLogConstants
    {
        public const int MaxEventLogRecordContentLength = 20000000;
    }
}
