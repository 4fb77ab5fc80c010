/*
 * Command that addresses one import draft entry match by EntityId and declares Unit as its result
 * instead of a data value.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ClearImportAccountingDraftEntryMatchCommand : ICommandWithResult<Unit>
    {
        public required int EntityId { get; set; }
    }
}
