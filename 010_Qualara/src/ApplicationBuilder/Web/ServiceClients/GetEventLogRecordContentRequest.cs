/*
 * Asks for the stored content of one event log record, given its required id.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetEventLogRecordContentRequest : IRequest
    {
        public required int EventLogRecordId { get; set; }
    }
}
