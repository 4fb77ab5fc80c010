/*
 * Command to export the entries of a booking operation to InventioIt, answered with a GetResult
 * wrapping an ExportAccountingEntriesResult; the operation id is required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class ExportBookingOperationEntriesToInventioItCommand : ICommandWithResult<GetResult<ExportAccountingEntriesResult>>
{
    public required int BookingOperationId { get; set; }
}
