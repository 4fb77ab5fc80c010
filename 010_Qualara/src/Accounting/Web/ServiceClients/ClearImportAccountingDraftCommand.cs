/*
 * Command that addresses one import accounting draft by EntityId and declares Unit as its result
 * instead of a data value.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ClearImportAccountingDraftCommand : ICommandWithResult<Unit>
    {
        public required int EntityId { get; set; }
    }
}
