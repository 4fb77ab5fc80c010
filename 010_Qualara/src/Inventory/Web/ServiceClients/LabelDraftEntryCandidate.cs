/*
 * Describes a stock draft entry offered for labelling, with its decimal count, product descriptor
 * and global trade item number, its barcodes, and the chosen and available variants as
 * EntityDescriptors.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class LabelDraftEntryCandidate
    {
        /// <summary>
        /// AreProductVariantsSupported is a separate flag and is not derived from whether Variants
        /// is empty.
        /// </summary>
        public bool AreProductVariantsSupported { get; set; }
        public IReadOnlyList<ProductBarCode> Barcodes { get; set; }
        public decimal Count { get; set; }
        public LabelDraftEntryCandidateProductDescriptor Product { get; set; }
        public string ProductGlobalTradeItemNumber { get; set; }
        public int StockDraftEntryId { get; set; }
        public EntityDescriptor Variant { get; set; }
        public IReadOnlyList<EntityDescriptor> Variants { get; set; }
    }
}
