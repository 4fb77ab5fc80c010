/*
 * Command returning Unit for the number series with the given NumberSeriesId. Display name, start
 * number, end number and kind are each Optional, and EndNumber's nullable type also allows null as
 * a value.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateStockNumberSeriesCommand : ICommandWithResult<Unit>
    {
        public Optional<string> DisplayName { get; set; }
        public Optional<int?> EndNumber { get; set; }
        public Optional<InventoryNumberSeriesKind> Kind { get; set; }
        public required int NumberSeriesId { get; set; }
        public Optional<int> StartNumber { get; set; }
    }
}
