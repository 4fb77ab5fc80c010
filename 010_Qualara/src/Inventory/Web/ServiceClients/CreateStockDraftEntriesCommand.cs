/*
 * Requests draft entries for the appendix given by StockAppendixId, built from the
 * StockDraftEntrySources list, and is answered with a CreateStockDraftEntriesResult.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateStockDraftEntriesCommand : ICommandWithResult<CreateStockDraftEntriesResult>
    {
        /// <summary>
        /// These three flags are Optional and may be left unset; only StockAppendixId and the
        /// source list are required.
        /// </summary>
        public Optional<bool> SetDefaultCostPriceIfNeeded { get; set; }
        public Optional<bool> SetDefaultSalesPriceIfNeeded { get; set; }
        public required int StockAppendixId { get; set; }
        public required IList<CreateStockDraftEntrySource> StockDraftEntrySources { get; set; }
        public Optional<bool> SuppressAutoBook { get; set; }
    }
}
