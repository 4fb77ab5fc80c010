/*
 * One appendix in a batch of converted non-stock appendices: Optional customer, supplier and
 * external reference, and an entry list that starts empty so entries can be added directly.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ConvertedNonStockAppendixModel
    {
        public Qualara.Core.Contract.Api.Optional<int> CustomerActorId { get; set; }

        public Qualara.Core.Contract.Api.Optional<ExternalNonStockAppendixReferenceModel> ExternalReference { get; set; }

        public IList<ConvertedNonStockEntryModel> NonStockEntryModels { get; set; }
            = new List<ConvertedNonStockEntryModel>();

        public Qualara.Core.Contract.Api.Optional<int> SupplierActorId { get; set; }
    }
}
