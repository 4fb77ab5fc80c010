/*
 * Adds an entry to an existing label draft for a bar code and stock item, with an int quantity and
 * an Optional sales price; draft, bar code, stock item and quantity are required, and the result
 * is int.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateLabelDraftEntryCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<int>
    {
        public required int BarCodeId { get; set; }

        public required int LabelDraftId { get; set; }

        public List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<LabelDraftEntry>> ModelUpdates { get; set; }
        = new List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<LabelDraftEntry>>();

        public required int Quantity { get; set; }

        public Qualara.Core.Contract.Api.Optional<decimal> SalesPrice { get; set; }

        public required StockItem StockItem { get; set; }
    }
}
