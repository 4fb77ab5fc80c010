/*
 * Describes a draft entry source by id and kind, with its identifier wrapped in Optional.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockDraftEntrySourceModel
    {
        public int Id { get; set; }

        public Optional<string?> Identifier { get; set; }

        public StockDraftEntrySourceKind Kind { get; set; }
    }
}
